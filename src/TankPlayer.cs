/*
 * TankControl subclass that adds nothing; all behaviour is inherited.
 */
using UnityEngine;


public class TankPlayer : TankControl {

}
