/*
 * Switches the menu from the current screen to target, first showing the main menu if it is
 * hidden. The three scene objects are looked up by name once and shared by every instance through
 * static fields. SwitchScreen runs as a coroutine: it hides the current screen, waits unless the
 * show is instant, deactivates it, then activates and shows target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GotoMenuScreenButton : MonoBehaviour
{
    public MenuScreen target;
    public float waitTime;
    public bool hideResume;
    public UILabel resumeLabel;
    [NonSerialized()]
    private static GameObject mainMenu;
    [NonSerialized()]
    private static GameObject hideMenuAbstractButton;
    [NonSerialized()]
    private static GameObject showMenuAbstractButton;
    public virtual void Awake() {
        if (!mainMenu) mainMenu = GameObject.Find("MainMenu");
        if (!hideMenuAbstractButton) hideMenuAbstractButton = GameObject.Find("MenuAbstractButtons/HideMenuAbstractButton");
        if (!showMenuAbstractButton) showMenuAbstractButton = GameObject.Find("MenuAbstractButtons/ShowMenuAbstractButton");
    }
    public virtual void OnClick() {
        StartCoroutine_Auto(SwitchScreen());
    }
    public virtual IEnumerator SwitchScreen() {
        // With no target, the click closes the menu through the hide button instead.
        if (!target) {
            hideMenuAbstractButton.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            yield break;
        }
        if (hideResume) resumeLabel.enabled = false;
        var bInstantShow = false;
        if (!mainMenu.activeSelf) {
            bInstantShow = true;
            showMenuAbstractButton.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
        var currentMenuScreen = MenuScreen.GetCurrentMenuScreen();
        if (currentMenuScreen && currentMenuScreen != target) {
            currentMenuScreen.Show(false, bInstantShow);
            // WaitForSeconds counts scaled time, so multiplying by timeScale makes this about
            // waitTime real seconds: 0.5 at timeScale 2 waits 1 scaled second.
            if (!bInstantShow) yield return new WaitForSeconds(waitTime * Time.timeScale);
            currentMenuScreen.gameObject.SetActive(false);
        }
        target.gameObject.SetActive(true);
        target.Show(true, bInstantShow);
    }
}
