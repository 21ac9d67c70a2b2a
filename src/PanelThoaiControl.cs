/*
 * Drives the tutorial dialogue box as a step machine keyed on StatusStart. OnEnable hides the OK
 * button and every highlight child under Tus1 to Tus7. For steps 0 and 2 to 6 it then types that
 * step's prompt and starts the matching TusThoai coroutine, which reveals highlights on a timer.
 * ButtonOkHandle acts on the current step: it types a follow-up line, enables a control on
 * GameData, or closes the panel and sets HideControllKeyboard to false. It then increments
 * StatusStart, so the next OK press or OnEnable handles the following step. The OK button stays
 * hidden while text types, and each Dotext completion callback shows it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelThoaiControl : MonoBehaviour
{
    public Text TextThoai1;
    public GameObject ButtonOk;
    /// <summary>
    /// Current step, changed only by ButtonOkHandle. At steps 0, 6, 7 and 8 the panel stays open;
    /// at steps 1 to 5 and 9 it closes.
    /// </summary>
    public int StatusStart;
    public Transform Tus1;
    public Transform Tus2;
    public Transform Tus3;
    public Transform Tus4;
    public Transform Tus5;
    public Transform Tus6;
    public Transform Tus7;

    #region Init Data
    /// <summary>
    /// Example: after OK at step 1 closes the panel, StatusStart is 2. The next enable types the
    /// jump prompt over 1 s and shows Tus2's first child at 1.2 s. Values 1 and 7 or higher match
    /// no branch, so nothing is typed and OK stays hidden.
    /// </summary>
    public void OnEnable()
    {
        HideImageTus(Tus1);
        HideImageTus(Tus2);
        HideImageTus(Tus3);
        HideImageTus(Tus4);
        HideImageTus(Tus5);
        HideImageTus(Tus6);
        HideImageTus(Tus7);
        ButtonOk.SetActive(false);

        if (StatusStart == 0)
        {
            StartCoroutine(Dotext(TextThoai1, "Welcome to the adventure !\nI’m Bobo.\nNow I’ll Training basic skill for you\nAre you ready ?", () =>
            {
                ButtonOk.SetActive(true);
            }, 4f));
        }
        else if (StatusStart == 2)
        {
            StartCoroutine(TusThoai2());
            StartCoroutine(Dotext(TextThoai1, "Tap          to Jump.", () =>
            {
                ButtonOk.SetActive(true);
            }, 1f));
        }
        else if (StatusStart == 3)
        {
            StartCoroutine(TusThoai3());
            StartCoroutine(Dotext(TextThoai1, "Tap               to Double Jump.", () =>
            {
                ButtonOk.SetActive(true);
            }, 2f));
        }
        else if (StatusStart == 4)
        {
            StartCoroutine(TusThoai4());
            StartCoroutine(Dotext(TextThoai1, "Press        to Attack\nTap tap             or more, you can make a combo Attack.", () =>
            {
                ButtonOk.SetActive(true);
            }, 2f));
        }
        else if (StatusStart == 5)
        {
            StartCoroutine(TusThoai5());
            StartCoroutine(Dotext(TextThoai1, "Press         to use Skill\u000B\nSkill have Cooldown, and you can’t use it when it’s on cooldown.", () =>
            {
                ButtonOk.SetActive(true);
            }, 2.2f));
        }
        else if (StatusStart == 6)
        {
            StartCoroutine(TusThoai6());
            StartCoroutine(Dotext(TextThoai1, "Press          to use Spell.\u000B\nSkill have Cooldown, and you can’t use it when it’s on cooldown.", () =>
            {
                ButtonOk.SetActive(true);
            }, 2.2f));
        }
    }

    /// <summary>
    /// Deactivates only direct children; the Tus transforms themselves stay active. The coroutines
    /// re-enable children by index, so Tus1 needs at least six children, Tus4 three, Tus3 two, and
    /// the rest one.
    /// </summary>
    private void HideImageTus(Transform tr)
    {
        for(int i = 0; i < tr.childCount; i++)
        {
            tr.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the text, waits 1 s, then types it out over time seconds. SetUpdate(true) keeps
    /// typing while timeScale is 0. onComplete must not be null because onComplete.Invoke is
    /// bound when the tween is built.
    /// </summary>
    private IEnumerator Dotext(Text text, string txtThoai = null, Action onComplete = null, float time = 4f)
    {
        text.text = string.Empty;
        // OK reappears 1 s plus time after the call, e.g. 1 + 4 = 5 s for the welcome line.
        yield return new WaitForSeconds(1f);
        // Stops any earlier typing tween on the same Text, so a newer prompt replaces it instead
        // of both writing at once.
        text.DOKill();
        text.DOText(txtThoai, time)
            .OnComplete(onComplete.Invoke)
            .SetEase(Ease.Linear)
            .SetAutoKill(true)
            .SetUpdate(true);
    }
    #endregion

    #region Button OK Click
    /// <summary>
    /// Always increments and hides OK after the branch. This is safe for branches that type text,
    /// because their callbacks show OK again at least 1 s later.
    /// </summary>
    public void ButtonOkHandle()
    {
        if (StatusStart == 0)
        {
            StartCoroutine(TusThoai1());
            StartCoroutine(Dotext(TextThoai1, "First , we learn about move.\nPress          to move Left, Press         to move Right.\nDouble               or                 to dash.", () =>
            {
                GameData.Instance.BtnLeft.gameObject.SetActive(true);
                GameData.Instance.BtnRight.gameObject.SetActive(true);
                ButtonOk.SetActive(true);
            }, 4f));
        }
        else if (StatusStart == 1)
        {
            // Deactivating does not end this method; StatusStart still increments below.
            // Deactivation also stops coroutines running on this component.
            gameObject.SetActive(false);
            GameData.Instance.HideControllKeyboard = false;
        }
        else if (StatusStart == 2)
        {
            GameData.Instance.BtnJump.gameObject.SetActive(true);
            gameObject.SetActive(false);
            GameData.Instance.HideControllKeyboard = false;
        }
        else if (StatusStart == 3)
        {
            gameObject.SetActive(false);
            GameData.Instance.HideControllKeyboard = false;
        }
        else if (StatusStart == 4)
        {
            GameData.Instance.BtnAttack.gameObject.SetActive(true);
            gameObject.SetActive(false);
            GameData.Instance.HideControllKeyboard = false;
        }
        else if (StatusStart == 5)
        {
            GameData.Instance.BtnSkill.gameObject.SetActive(true);
            gameObject.SetActive(false);
            GameData.Instance.HideControllKeyboard = false;
        }
        else if (StatusStart == 6)
        {
            // Hides the Tus6 highlight shown by TusThoai6 before the follow-up spell line types.
            HideImageTus(Tus6);
            StartCoroutine(Dotext(TextThoai1, "You can equip 2 spells to use.\u000B\nGo to inventory to change.", () =>
            {
                GameData.Instance.BtnSPell1.gameObject.SetActive(true);
                GameData.Instance.BtnSPell2.gameObject.SetActive(true);
                ButtonOk.SetActive(true);
            }, 2.5f));
        }
        else if (StatusStart == 7)
        {
            GameData.Instance.BtnHealing.gameObject.SetActive(true);
            StartCoroutine(TusThoai7());
            StartCoroutine(Dotext(TextThoai1, "This is               Healing Potion.\n\u000BIf your HP to low, use it you can recovery 30% HP.", () =>
            {
                GameData.Instance.BtnHealing.gameObject.SetActive(true);
                ButtonOk.SetActive(true);
            }, 3f));
        }
        else if (StatusStart == 8)
        {
            // Tus7's highlight, started at step 7, stays visible through that step's line and is
            // hidden here.
            HideImageTus(Tus7);
            StartCoroutine(Dotext(TextThoai1, "Now go to Finish Point and Finish this Mission.", () =>
            {
                ButtonOk.SetActive(true);
            }, 1.5f));
        }
        else if (StatusStart == 9)
        {
            gameObject.SetActive(false);
            GameData.Instance.HideControllKeyboard = false;
        }
        // Example: OK at step 0 types the movement line and leaves StatusStart at 1; the next OK
        // closes the panel and leaves it at 2.
        StatusStart++;
        ButtonOk.SetActive(false);
    }

    #endregion

    #region Tutotial Scene
    /// <summary>
    /// Delays add up from the start: children 0 to 5 appear at 2.2, 3.0, 3.8, 3.9, 4.4 and 4.5 s,
    /// all during the movement line, which types from 1 s to 5 s.
    /// </summary>
    private IEnumerator TusThoai1()
    {
        yield return new WaitForSeconds(2.2f);
        Tus1.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        Tus1.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        Tus1.GetChild(2).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Tus1.GetChild(3).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Tus1.GetChild(4).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Tus1.GetChild(5).gameObject.SetActive(true);
    }

    private IEnumerator TusThoai2()
    {
        yield return new WaitForSeconds(1.2f);
        Tus2.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Children appear at 1.8 s and 1.9 s, inside the double-jump prompt that types from 1 s to 3
    /// s.
    /// </summary>
    private IEnumerator TusThoai3()
    {
        yield return new WaitForSeconds(1.8f);
        Tus3.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Tus3.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Children appear at 1.3, 2.1 and 2.2 s, within the attack prompt's 1 s to 3 s typing window.
    /// </summary>
    private IEnumerator TusThoai4()
    {
        yield return new WaitForSeconds(1.3f);
        Tus4.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        Tus4.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Tus4.GetChild(2).gameObject.SetActive(true);
    }

    private IEnumerator TusThoai5()
    {
        yield return new WaitForSeconds(1.3f);
        Tus5.GetChild(0).gameObject.SetActive(true);
    }

    private IEnumerator TusThoai6()
    {
        yield return new WaitForSeconds(1.3f);
        Tus6.GetChild(0).gameObject.SetActive(true);
    }

    private IEnumerator TusThoai7()
    {
        yield return new WaitForSeconds(1.3f);
        Tus7.GetChild(0).gameObject.SetActive(true);
    }
    #endregion
}
