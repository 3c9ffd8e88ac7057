/*
 * A track picker built on a centred scroll list of TrackWidgets. The arrow buttons move leaderId
 * and centre that child, and the centring callback writes back the track type and index actually
 * centred. Next shows the loading screen, builds the chosen track after the end of the frame,
 * hides this panel, and 0.1 s later creates the local race.
 */
using UnityEngine;
using System.Collections;

public class TrackSelectionScreen :  BaseCanvas{
	public TrackType trackType;	
	public TrackWidget[] tracks;
	public int leaderId=0;
	public UICenterOnChild centerOnChild;
	
	public override void Start ()
	{
		base.Start ();
		trackType = TrackType.Map_FirstFury;              
        centerOnChild.onCenter += OnChangeTrack ;
		leaderId=0;
		tracks = centerOnChild.transform.GetComponentsInChildren<TrackWidget>(true);
	}

    private void Update()
    {
        if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClicked();
        }
    }
	
	public void OnLeftArrowClicked(){	
		leaderId--;
		ChangeLeader();		
	}
	
	public void OnRightArrowClicked(){		
		leaderId++;
		ChangeLeader();
	}
	
	/// <summary>
	/// Clamps to the list bounds. With 5 tracks, -1 becomes 0 and 5 becomes 4.
	/// </summary>
	public void ChangeLeader(){
		leaderId = Mathf.Clamp(leaderId,0,tracks.Length-1);		
		centerOnChild.CenterOn(tracks[leaderId].transform);
		
	}
        
    public void OnChangeTrack(GameObject track){
		
		TrackWidget t = track.GetComponent<TrackWidget>();
		// Centred objects without a TrackWidget leave the selection unchanged.
		if(t==null){
			return;
		}
		
        trackType = t.trackType;
        leaderId = System.Array.IndexOf(tracks, t);
    }
	
	public void OnBackClicked(){
		GUIManager.Instance.PlayerSelection.Show();	
		Hide();		
	}
	
		
	public void OnNextClicked(){
		GUIManager.Instance.Loading.ShowLoading(Localization.Get("loading"),true);
		StartCoroutine(CreateTrack());
	}
	
	IEnumerator CreateTrack(){
		yield return new WaitForEndOfFrame();
		GameController.Instance.CreateTrack((int)trackType, 5);
		Hide();
		yield return new WaitForSeconds(0.1f);
		BattleManager.Instance.CreateLocalRace();
		GUIManager.Instance.Loading.HideLoading(Localization.Get("loading"));
	}
	
}
