/*
 * Joins a random multiplayer room and loads its survival stage. The flag set on click lets the
 * Photon join callbacks act only for a join this button started.
 */
using System;
using UnityEngine;

public class ButtonShowCreatedGames : UnityBehaviour  {
	/// <summary>
	/// True only between a click and the first join callback that follows it.
	/// </summary>
	private bool waitingForRoom;

	void OnJoinedRoom() {
		if (waitingForRoom) {
			waitingForRoom = false;
			SetMissionProperty();
		}
	}

	/// <summary>
	/// A failed join goes through the same path; SetMissionProperty then finds no room and shows
	/// the no-connection alert.
	/// </summary>
	void OnPhotonJoinRoomFailed() {
		OnJoinedRoom();
	}

	void OnClick() {
		// A successful join only starts the request; the room properties are read once the join
		// has completed or failed.
		WaitingControl.Show();
		waitingForRoom = true;
		// When no join can even start, the flag and waiting indicator are reset at once and a
		// games-not-found alert is shown.
		if (!NetworkManager.Instance.JoinRandomGame()) {
			waitingForRoom = false;
			WaitingControl.Hide();
			GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("games_not_found"), new string[] { "Ok" }, new System.Action[1]);
		}
	}
	
	public void SetMissionProperty() {
        WaitingControl.Hide();
		if(PhotonNetwork.room!=null) {
			// The room's "level" property picks the stage; if it is missing, level 0 is used. For
			// example, level 3 loads SurvivalStages[3] of the mission at index 2, starting from
			// wave 0.
			int level = 0;
            if (PhotonNetwork.room.customProperties.ContainsKey("level"))
            {
				level = (int)PhotonNetwork.room.customProperties["level"];
			} else {
				Debug.LogError("Can't get room's level property");
			}			
			
			StageInformation stageInfo = MissionManager.AllMissions[2].SurvivalStages[level];
			
			stageInfo.startWave = 0;			
			MissionManager.LoadStage(stageInfo);
		}
		else
		{
			Debug.LogError("Room to join is null");
			GuiManager.ShowAlert(Localization.Get("error"), Localization.Get("no_connection"), new string[] { Localization.Get("OK") }, new System.Action[1]);
		}
	}
}
