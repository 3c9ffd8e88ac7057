/*
 * Track IDs numbered in blocks of one thousand, two maps per block from 0 to 4000; EndCampaign and
 * NONE follow the maps.
 */
using UnityEngine;

    public  enum TrackType
    {
        Map_FirstFury = 0,

        Map_Boom = 1,
 

        Map_SnowOfGlory = 1000,

        Map_ToxicRain = 1001,


        Map_FireAtWill = 2000,

        Map_Maze = 2001,



        Map_GoodDayWin =3000,

        Map_EnemyIsFree = 3001,



        Map_OperationDustEyes = 4000,

        Map_MustFall = 4001,




        EndCampaign = 5000,

        NONE = 10000
    }
