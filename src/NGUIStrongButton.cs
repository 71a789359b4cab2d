/*
 * Switches a strengthen button between three display states by toggling three child objects, and
 * records the chosen state in e_strongevent. StrongOK shows only the OK button. StrongNG shows the
 * OK button together with the disable object. StrongNoMoney hides the OK button and shows the
 * disable object plus the no-money sprite.
 */
using UnityEngine;

public class NGUIStrongButton : MonoBehaviour
{

    public e_StrongEvent e_strongevent;

    public UISprite StrongSprite;
    public GameObject StrongNoMoneySprite;
    public GameObject StrongDisableButton;
    public GameObject StrongOKButton;

    void Awake()
    {
    }

    /// <summary>
    /// Every case sets all three objects explicitly, so the result depends only on the argument and
    /// not on the previous state. An unlisted value logs an error and leaves both the objects and
    /// e_strongevent unchanged.
    /// </summary>
    public void m_CheckStrongAction(e_StrongEvent _StrongEvent)
    {
        switch (_StrongEvent)
        {
            case e_StrongEvent.StrongOK:
                {
                    e_strongevent = e_StrongEvent.StrongOK;
                    StrongOKButton.SetActiveRecursively(true);
                    StrongDisableButton.SetActiveRecursively(false);
                    StrongNoMoneySprite.SetActiveRecursively(false);
                }
                break;
            case e_StrongEvent.StrongNG:
                {
                    e_strongevent = e_StrongEvent.StrongNG;
                    StrongOKButton.SetActiveRecursively(true);
                    StrongDisableButton.SetActiveRecursively(true);
                    StrongNoMoneySprite.SetActiveRecursively(false);
                }
                break;
            case e_StrongEvent.StrongNoMoney:
                {
                    e_strongevent = e_StrongEvent.StrongNoMoney;
                    StrongOKButton.SetActiveRecursively(false);
                    StrongDisableButton.SetActiveRecursively(true);
                    StrongNoMoneySprite.SetActiveRecursively(true);
                }
                break;
            default: DebugManager.G_SetDebugError("m_CheckStrongAction ---> No Action Event"); break;
        }
    }


    void OnDestory()
    {
        StrongSprite = null;
        StrongNoMoneySprite = null;
        StrongDisableButton = null;
        StrongOKButton = null;
    }
}
