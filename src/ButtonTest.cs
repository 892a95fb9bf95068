/*
 * Requests Facebook scores and logs each user's id, name and score.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class ButtonTest : UnityBehaviour {
    void OnClick() {
		FacebookManager.GetUsersScores((result) => 
		{
			foreach(FacebookScore score in result)
			{
				Debug.Log(score.UserId + " " + score.UserName + " gained: " + score.Scores);
			}
		});
    }
    
    static Action<List<FacebookScore>> fw;
}
