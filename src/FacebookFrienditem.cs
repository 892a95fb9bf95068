/*
 * Holds one friend's name, picture, score text and rank, and parses the score text to an integer
 * when it is read.
 */
using System;
using UnityEngine;

public class FacebookFrienditem {
    public string Id;
    public string FirstName;
    public string LastName;
    public string Score = "0";
    public Texture Icon;
    public bool IsUser;
    public int ScorePosition;

    public int ScoreValue {
        get {
            int score = 0;
            try {
                // Non-numeric or overflowing text throws here, and the catch leaves the result at
                // 0.
                score = Convert.ToInt32(Score);
            } catch (Exception) {
            }
            return score;
        }
    }
}
