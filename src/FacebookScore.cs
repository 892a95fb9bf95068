/*
 * Holds one user's id, name and score, and fetches that user's picture on request, keeping it in
 * FaceImage.
 */
using System;
using UnityEngine;
using Facebook;

public class FacebookScore
{
    public FacebookScore(string userId, string userName, int scores)
    {
        UserId = userId;
        UserName = userName;
        Scores = scores;
    }

    public string UserId { get; private set; }

    public string UserName { get; private set; }

    public int Scores { get; private set; }

    public Texture2D FaceImage { get; private set; }


    public void GetTexture(Action<Texture2D> callback = null)
    {
        FacebookManager.GetUserPicture(UserId, result =>
        {
            // On error FaceImage keeps its old value, null if never loaded, and the callback still
            // receives it; if the API isn't initialized, no request is made and the callback never
            // runs.
            if (string.IsNullOrEmpty(result.Error))
            {
                FaceImage = result.Texture;
            }
            if (callback != null)
            {
                callback(FaceImage);
            }
        });
    }
}
