/*
 * Shows the player's level, level name and progress toward the next level, and animates the
 * progress bar when that progress changes. Progress places the sum of five skill levels between
 * two thresholds taken from Constants.userLevelsList. RefreshInformation sets the bar at once on
 * its first run. After that it starts a repeating invoke of animateFillLevel when the value moves
 * noticeably or the level changes, and animateFillLevel cancels itself on reaching the target. In
 * the scene named Main Scene, Awake and Start return early, so nothing loads by itself there.
 */
using UnityEngine;
using ElmeNex.Core.Utils;
using UnityEngine.UI;

public class GUIPlayerInfo : MonoBehaviour
{
    [SerializeField]
    private Text numericLevelLabel;
    [SerializeField]
    private Image progressBarImage;
    [SerializeField]
    private Text percentageLabel;
    [SerializeField]
    private Text stringLevelLabel;
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// -1 means nothing has been shown yet, and RefreshInformation then sets the bar directly
    /// instead of animating it.
    /// </summary>
    private float fillAmountTarget = -1;
    /// <summary>
    /// Level last shown. It stays 0 until Start sets it, and the level-change test ignores 0.
    /// </summary>
    private int newLevel;
    /// <summary>
    /// True when the bar only needs to rise to the target. False while it must first fill toward
    /// the end and wrap back to 0.
    /// </summary>
    private bool positiveTarget;
    
    public void ShowInfo()
    {
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            animator.SetTrigger("ShowInfo");
    }


    /// <summary>
    /// percentage uses a 0 to 100 scale. For example, 62.5 gives a fill of 0.625 and the label 62%,
    /// because RoundToInt rounds halves to the even integer.
    /// </summary>
    public void SetLevel(int numericLevel, float percentage, string level){
        numericLevelLabel.text = numericLevel.ToString();
        progressBarImage.fillAmount = percentage / 100f;
        percentageLabel.text = Mathf.RoundToInt(percentage) + "%";
        stringLevelLabel.text = level;
    }

    void Awake()
    {
        if (Application.loadedLevelName == "Main Scene")
            return;
        fillAmountTarget = -1;
    }

    void Start()
    {
        if (Application.loadedLevelName == "Main Scene")
            return;
        
        newLevel = Blackboard.Instance.slot.UserLevel;
        RefreshInformation();
    }

    /// <summary>
    /// Runs every 0.03 s and adds 0.017 to the fill on each call. If the target is above the
    /// starting fill, it stops once past the target and shows the current level. Otherwise it
    /// climbs past 0.95, resets to 0, and then climbs to the target.
    /// </summary>
    void animateFillLevel()
    {

        progressBarImage.fillAmount += .017f;

        if (positiveTarget && progressBarImage.fillAmount > fillAmountTarget)
        {
            this.CancelInvoke("animateFillLevel");
            numericLevelLabel.text = Blackboard.Instance.slot.UserLevel.ToString();
            newLevel = Blackboard.Instance.slot.UserLevel;
        }
        else if (!positiveTarget && progressBarImage.fillAmount > .95f)
        {
            progressBarImage.fillAmount = 0;
            positiveTarget = true;
        }


    }

    private string SpecificCulture()
    {
        string culture;
        if (Blackboard.Instance.user.Language.Equals("ENGLISH"))
        {
            culture = "en-US";
        }
        else if (Blackboard.Instance.user.Language.Equals("FRENCH"))
        {
            culture = "fr-FR";
        }
        else if (Blackboard.Instance.user.Language.Equals("ITALIAN"))
        {
            culture = "it-IT";
        }
        else if (Blackboard.Instance.user.Language.Equals("GERMAN"))
        {
            culture = "de-DE";
        }
        else if (Blackboard.Instance.user.Language.Equals("SPANISH"))
        {
            culture = "es-ES";
        }
        else { culture = "en-US"; }

        return culture;
    }

    public void RefreshInformation()
    {

        if (numericLevelLabel != null)
        {
            numericLevelLabel.text = Blackboard.Instance.slot.UserLevel.ToString();

            // Element UserLevel-1 is the threshold of the current level, and element UserLevel is
            // the threshold of the next one.
            int pastLevel = Constants.userLevelsList[Blackboard.Instance.slot.UserLevel - 1];
            float powerMaximized = Blackboard.Instance.slot.SpeedLevel + Blackboard.Instance.slot.KickLevel + Blackboard.Instance.slot.JumpLevel + Blackboard.Instance.slot.DashLevel + Blackboard.Instance.slot.PowerLevel;
            int percentage = 0;
            if (Blackboard.Instance.slot.UserLevel < Constants.userLevelsList.Count)
            {
                // Worked example: thresholds 10 and 20 with a skill sum of 15 give
                // (15-10)/(20-10)*100 = 50%. At the last listed level there is no next threshold,
                // so the percentage stays 0.
                percentage = (int)(((powerMaximized - pastLevel) / (Constants.userLevelsList[Blackboard.Instance.slot.UserLevel] - pastLevel)) * 100);
            }
            
            stringLevelLabel.text = Localization.Get(UserLevelName);
            percentageLabel.text = percentage + "%";

            // On the first refresh the bar jumps straight to the value, and that value becomes the
            // baseline.
            if (fillAmountTarget == -1)
            {
                progressBarImage.fillAmount = percentage / 100f;
                fillAmountTarget = progressBarImage.fillAmount;
                numericLevelLabel.text = Blackboard.Instance.slot.UserLevel.ToString();
            }
            else if (Mathf.Abs(progressBarImage.fillAmount - percentage / 100f) > .1f || (Blackboard.Instance.slot.UserLevel != newLevel && newLevel!=0))
            {
                // This branch is reached only when the shown fill differs by more than 0.1 or the
                // level has changed since it was last shown, so smaller changes leave the bar
                // alone. A target below the current fill sets positiveTarget false, and the bar
                // then wraps past the end.
                fillAmountTarget = percentage / 100f;
                positiveTarget = fillAmountTarget > progressBarImage.fillAmount;
                // During a level-up the old level number stays on screen until animateFillLevel
                // reaches the target.
                if (Blackboard.Instance.slot.UserLevel != newLevel)
                    numericLevelLabel.text = newLevel.ToString();
                // Any running animation is cancelled first so two repeating invokes never overlap.
                // The first new step comes after 0.1 s.
                this.CancelInvoke("animateFillLevel");
                InvokeRepeating("animateFillLevel", .1f, .03f);
            }
          
        }


    }

    /// <summary>
    /// Gives a name key for levels 1 to 9. Any other level, including 0 or anything above 9, uses
    /// the final key. The result is passed to Localization.Get.
    /// </summary>
    string UserLevelName
    {
        get
        {
            switch (Blackboard.Instance.slot.UserLevel)
            {
                case 1:
                    return "Newbie";
                case 2:
                    return "Amateur";
                case 3:
                    return "Rookie";
                case 4:
                    return "Pro";
                case 5:
                    return "Master";
                case 6:
                    return "Champion";
                case 7:
                    return "All-Star";
                case 8:
                    return "Legend";
                case 9:
                    return "World";
                default:
                    return "Head Soccer";

            }
        }
    }


}
