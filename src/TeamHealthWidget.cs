/*
 * Drives a team-health panel that shows one of three views, energy, confidence or injuries, each
 * with its own title, meter or icon, button icon and cost label. Awake hides the meters, the
 * injury icon, the no-injury label, the head-injury icon and the check mark, and each public Set
 * method hides the other views' objects and shows its own, so the last Set call decides what is
 * visible. Most Set outcomes end in SetComplete, which records whether the panel was last
 * complete. A move from not complete to complete plays the check-mark tween built in Start; the
 * all-head-injuries case skips SetComplete and hides the button itself.
 */
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

/// <summary>
/// This widget's job is to encapsulate the TeamHealthMeter screen.  It should serve as a sub-screen where
/// we can easily manage the different states the screen can be in via Set(Energy,Injury,Confidence)
/// </summary>
public class TeamHealthWidget : MonoBehaviour
{
    // Please note that this file is very sensitive to structural changes, and should be done carefully.
    // States:
    private const int STATE_DEFAULT = 0;
    /// <summary>
    /// Set by SetComplete(false); only from this state does a later SetComplete(true) play the
    /// check-mark animation.
    /// </summary>
    private const int STATE_NOT_MAXIMIZED = 1;
    /// <summary>
    /// Set by SetComplete(true); a further complete call just keeps the check mark showing without
    /// replaying the tween.
    /// </summary>
    private const int STATE_MAXIMIZED = 2;

    // Dynamic Objects
    public UILabel title = null;
    public UILabel description = null;

    // Health Indicators:
    [Header("Health Indicators")]
    public HealthMeter energyMeter = null;
    public HealthMeter confidenceMeter = null;
    public UIWidget injuryIcon = null;
    public UILabel injuryLabel = null;
    public UILabel noInjuryLabel = null;
    public GameObject headInjuryIcon = null;

    // Button
    [Header("Button")]
    public SVButtonCallDelegate maximizeButtonDelegate = null;
    public GameObject maximizeButtonObject = null;
    public UILabel maximizeButtonLabel = null;
    [Header("Button Health Indicators")]
    public GameObject buttonEnergyIcon = null;
    public GameObject buttonConfidenceIcon = null;
    public GameObject buttonInjuryIcon = null;

    // Other UI
    [Header("Other UI")]
    public GameObject pendingBg = null;
    public GameObject checkMark = null;

    // Everything Else...
    private bool _isDirty = false;
    private ZTween.Sequence m_HealSequence;
    /// <summary>
    /// Localization package used for every title and description lookup in this class.
    /// </summary>
    private string _screenStringPackage = "NFLScreen";

    // Current state...
    private int m_currentState = STATE_DEFAULT;

    /// <summary>
    /// Each Set method hides only the other views' objects, so starting everything hidden here
    /// means the shown view is the only one active.
    /// </summary>
    void Awake()
    {
        if (checkMark != null)
        {
            checkMark.SetActive(false);
        }

        if (headInjuryIcon != null)
        {
            headInjuryIcon.SetActive(false);
        }

        // Hide all the possible screen container...
        // This also reduces the number of checks when we do layout :)
        if (energyMeter != null)
        {
            energyMeter.gameObject.SetActive(false);
        }

        if (confidenceMeter != null)
        {
            confidenceMeter.gameObject.SetActive(false);
        }

        if (injuryIcon != null)
        {
            injuryIcon.gameObject.SetActive(false);
        }

        if (noInjuryLabel != null)
        {
            noInjuryLabel.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Build the set for the heal animation..
        m_HealSequence = ZTween.CreateSequence();

        // The tween grows the check mark to 1.5 over 0.3 seconds, then settles to 1.0 over 0.2
        // seconds.
        m_HealSequence.ScaleTo(checkMark, new Vector3(1.5f, 1.5f, 1.5f), 0.3f, ZTween.Ease.EaseOutCubic);
        m_HealSequence.ScaleTo(checkMark, new Vector3(1.0f, 1.0f, 1.0f), 0.2f, ZTween.Ease.EaseInCubic);
    }

    /// <summary>
    /// Resets the tween if it is still playing when the widget is destroyed, so it stops driving
    /// the check mark.
    /// </summary>
    void OnDestroy()
    {
        if (m_HealSequence != null)
        {
            if (m_HealSequence.IsRunning())
            {
                m_HealSequence.Reset();
            }
        }
    }

    /// <summary>
    /// The meter is drawn against a maximum of 100, and cost only becomes the maximize button's
    /// text. For example SetEnergy(100, 5) completes the panel and hides the button, while
    /// SetEnergy(60, 5) shows the maximize description and a button labelled 5.
    /// </summary>
    public void SetEnergy(int value, int cost = 0)
    {
        if (confidenceMeter != null)
        {
            confidenceMeter.gameObject.SetActive(false);
        }

        if (injuryIcon != null)
        {
            injuryIcon.gameObject.SetActive(false);
        }

        if (noInjuryLabel != null)
        {
            noInjuryLabel.gameObject.SetActive(false);
        }

        if (headInjuryIcon != null)
        {
            headInjuryIcon.SetActive(false);
        }

        energyMeter.gameObject.SetActive(true);
        energyMeter.SetData(value, 100);

        title.text = ZLoc.T(_screenStringPackage, "TeamHealthEnergy");
        buttonEnergyIcon.gameObject.SetActive(true);
        buttonConfidenceIcon.gameObject.SetActive(false);
        buttonInjuryIcon.gameObject.SetActive(false);
        maximizeButtonLabel.text = cost.ToString();

        // Any value at or above 100 counts as full, so 120 also completes the panel.
        if (value >= 100)
        {
            SetComplete(true);
        }
        else
        {
            description.text = ZLoc.T(_screenStringPackage, "TeamHealthMaximize");
            SetComplete(false);
        }
    }

    /// <summary>
    /// Mirrors SetEnergy for the confidence meter, with the same 100 threshold.
    /// </summary>
    public void SetConfidence(int value, int cost = 0)
    {
        if (energyMeter != null)
        {
            energyMeter.gameObject.SetActive(false);
        }

        if (injuryIcon != null)
        {
            injuryIcon.gameObject.SetActive(false);
        }

        if (noInjuryLabel != null)
        {
            noInjuryLabel.gameObject.SetActive(false);
        }

        if (headInjuryIcon != null)
        {
            headInjuryIcon.SetActive(false);
        }

        confidenceMeter.gameObject.SetActive(true);
        confidenceMeter.SetData(value, 100);

        title.text = ZLoc.T(_screenStringPackage, "TeamHealthConfidence");
        buttonEnergyIcon.gameObject.SetActive(false);
        buttonConfidenceIcon.gameObject.SetActive(true);
        buttonInjuryIcon.gameObject.SetActive(false);
        maximizeButtonLabel.text = cost.ToString();

        if (value >= 100)
        {
            SetComplete(true);
        }
        else
        {
            description.text = ZLoc.T(_screenStringPackage, "TeamHealthMaximize");
            SetComplete(false);
        }
    }

    /// <summary>
    /// Chooses among three outcomes in order: no injuries, every injury a head injury, or some
    /// healable injuries. For example (0, 0) completes the panel, (2, 2) shows the head-injury
    /// message with no button, and (3, 1) shows the heal-all description.
    /// </summary>
    public void SetInjuries(int injuries, int headInjuries, int cost = 0)
    {
        if (energyMeter != null)
        {
            energyMeter.gameObject.SetActive(false);
        }

        if (confidenceMeter != null)
        {
            confidenceMeter.gameObject.SetActive(false);
        }

        injuryIcon.gameObject.SetActive(true);
        // Shown as a multiplier, so 3 injuries give "x 3".
        injuryLabel.text = "x " + injuries;

        title.text = ZLoc.T(_screenStringPackage, "TeamHealthInjuries");
        buttonEnergyIcon.gameObject.SetActive(false);
        buttonConfidenceIcon.gameObject.SetActive(false);
        buttonInjuryIcon.gameObject.SetActive(true);
        maximizeButtonLabel.text = cost.ToString();

        // Checked first, so zero injuries with zero head injuries takes this branch rather than
        // the head-injury one.
        if (injuries == 0)
        {
            noInjuryLabel.gameObject.SetActive(true);
            injuryIcon.gameObject.SetActive(false);
            headInjuryIcon.SetActive(false);
            SetComplete(true);
        }
        else if (injuries == headInjuries)
        {
            // Every injury is a head injury here, so the panel shows an explanation instead of a
            // heal button; SetComplete is not called, so m_currentState keeps its previous value.
            description.text = ZLoc.T(_screenStringPackage, "TeamHealthHeadInjuries");
            description.gameObject.SetActive(true);
            noInjuryLabel.gameObject.SetActive(false);
            HideCheckMark();
            maximizeButtonObject.SetActive(false);
            injuryIcon.gameObject.SetActive(false);
            headInjuryIcon.SetActive(true);
            if (maximizeButtonObject != null)
            {
                maximizeButtonObject.SetActive(false);
            }
            if (pendingBg != null)
            {
                pendingBg.SetActive(false);
            }
        }
        else
        {
            // Some injuries are not head injuries, so the panel offers healing and stays
            // incomplete.
            description.text = ZLoc.T(_screenStringPackage, "TeamHealthHealAll");
            noInjuryLabel.gameObject.SetActive(false);
            injuryIcon.gameObject.SetActive(true);
            headInjuryIcon.SetActive(false);
            SetComplete(false);
        }
    }

    /// <summary>
    /// Stops the heal tween and hides the check mark; the head-injury case uses this because it
    /// bypasses SetComplete.
    /// </summary>
    public void HideCheckMark()
    {
        if (m_HealSequence != null)
        {
            m_HealSequence.Reset();
        }
        if (checkMark != null)
        {
            checkMark.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the button, pending background and description to the opposite of isComplete, then
    /// decides how the check mark appears. Example: after SetEnergy(60) the state is not maximized,
    /// so a following SetEnergy(100) animates the check mark, while SetEnergy(100) straight from
    /// the default state shows it without animation.
    /// </summary>
    void SetComplete(bool isComplete)
    {
        if (maximizeButtonObject != null)
        {
            maximizeButtonObject.SetActive(!isComplete);
        }
        if (pendingBg != null)
        {
            pendingBg.SetActive(!isComplete);
        }
        if (description != null)
        {
            description.gameObject.SetActive(!isComplete);
        }
        if ((m_currentState == STATE_NOT_MAXIMIZED) && (isComplete))
        {
            // Do complete Animation:
            if (m_HealSequence != null && checkMark != null)
            {
                // Initialize the animation:
                checkMark.SetActive(true);
                // Starting from half size makes the growth to 1.5 and back to 1.0 visible on every
                // play.
                checkMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                // Start up the tween
                m_HealSequence.Start();

            }
        }
        else
        {
            // Just set these...
            if (checkMark != null)
            {
                // Without a move from incomplete to complete the check mark simply follows
                // isComplete, with no tween.
                checkMark.SetActive(isComplete);
            }
        }
        // Record the new state...
        m_currentState = ((isComplete) ? STATE_MAXIMIZED : STATE_NOT_MAXIMIZED);
    }
}
