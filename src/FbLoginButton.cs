/*
 * On click, runs the base click handling, then starts a login that requests friends permission.
 */
using UnityEngine;
using Welrinor;

public class FbLoginButton : WelrinorButtonInteractable {
    protected override void OnClick() {
        base.OnClick();
        FacebookManager.Instance.LoginWithFriendsPermission();
    }
}
