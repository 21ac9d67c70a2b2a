// Stand-in for the social sign-in service: a local placeholder user, no network.
using System;
using UnityEngine;

public static class FacebookController
{
    // The signed-in user's name; null until LoginFacebook.
    public static string UserName { get; private set; }

    public static void LoginFacebook(Action callback)
    {
        UserName = "Player";
        callback();
    }

    public static Sprite GetAvatarSprite()
    {
        return new Sprite();
    }

    public static void ShareAppLink(string url)
    {
        Debug.Log("share link: " + url);
    }
}
