/*
 * Animates one result stat on enable, with the target stat picked by m_StatType. After an initial
 * delay it counts the shown number up from zero to the stat's temporary value along an animation
 * curve, then plays a scale pop on the text. A count-up sound plays during the count and is
 * stopped when the count ends or the component is disabled. DoubleCoins restarts the animation on
 * top of the coins already shown.
 */
using UnityEngine;
using TMPro;

public class cResultsCountUp : MonoBehaviour
{
    public enum eStatType
    {
        SCORE,
        COINS,
        SECRETS,
        SAILING,
        DUNGEONS
    }

    public eStatType m_StatType;

    public float m_fInitialDelay;
    public float m_fCountupTime = 2.0f;

    public float m_fScalePopTime = 0.5f;

    private TextMeshProUGUI m_Text;

    private float m_fInitialDelayTimer;

    private float m_fCountupTimer;
    public AnimationCurve m_AnimCurve;

    private float m_fScaleTimer;
    public AnimationCurve m_ScalePopCurve;

    private int m_iDestinationScore;
    /// <summary>
    /// Amount added under the counted value; it is zero except after DoubleCoins, which sets it to
    /// the coin total.
    /// </summary>
    private int m_OriginalAmount;

    private void Awake()
    {
        // Includes inactive children, so the text is found even when it starts hidden.
        m_Text = transform.GetComponentInChildren<TextMeshProUGUI>(true);
    }

private void OnEnable()
    {
        m_Text.SetText("0");
        m_OriginalAmount = 0;

        // Keeps the count-up time above zero, since Update divides by it.
        if(m_fCountupTime <= 0.0f)
        {
            m_fCountupTime = 0.1f;
        }

        m_fInitialDelayTimer = m_fInitialDelay;

        m_fCountupTimer = 0.0f;

        m_fScaleTimer = 0.0f;

        switch(m_StatType)
        {
            case eStatType.SCORE:
                m_iDestinationScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
                break;
            case eStatType.COINS:
                m_iDestinationScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.COINS_COLLECTED, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
                break;
            case eStatType.SECRETS:
                m_iDestinationScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.XMTS_DUG_UP, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
                break;
            case eStatType.DUNGEONS:
                m_iDestinationScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.DUNGEONS_COMPLETED, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
                break;
            case eStatType.SAILING:
                m_iDestinationScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.SAILING_COMPLETED, cSaveDataComponent_Stats.eStatType.TEMP_STAT);
                break;
        }

        // A zero stat skips the count and the pop by putting both timers at their ends, so the
        // text stays at 0.
        if(m_iDestinationScore == 0)
        {
            m_fInitialDelayTimer = m_fInitialDelay;
            m_fCountupTimer = m_fCountupTime;
            m_fScaleTimer = m_fScalePopTime;
        }
    }

    private void OnDisable()
    {
        cAudioManager.GetInstance().StopSound(cAudioManager.eSound.SCORE_COUNTUP);
    }

    private void Update()
    {
        if (m_fInitialDelayTimer > 0.0f)
        {
            m_fInitialDelayTimer -= Time.deltaTime;

            // Snapping to exactly zero lets the equality test below start the count; an initial
            // delay below zero never reaches this and leaves the count unstarted.
            if (m_fInitialDelayTimer <= 0.0f)
            {
                m_fInitialDelayTimer = 0.0f;
            }
        }

        if(m_fInitialDelayTimer == 0.0f)
        {
            if(m_fCountupTimer < m_fCountupTime)
            {
                cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.SCORE_COUNTUP, 0.1f);

                // Shows the target times the curve at the elapsed fraction, truncated; for
                // example, a target of 200 with the curve at 0.5 shows 100.
                int iScoreToShow = (int)(m_iDestinationScore * m_AnimCurve.Evaluate(m_fCountupTimer / m_fCountupTime));
                if (m_Text != null)
                {
                    m_Text.SetText("{0}", iScoreToShow + m_OriginalAmount);
                }

                m_fCountupTimer += Time.deltaTime;
                if(m_fCountupTimer >= m_fCountupTime)
                {
                    m_fCountupTimer = m_fCountupTime;
                    // The final frame shows the exact target, so truncation or the curve's last
                    // value cannot leave it short.
                    m_Text.SetText("{0}", m_iDestinationScore + m_OriginalAmount);

                    cAudioManager.GetInstance().StopSound(cAudioManager.eSound.SCORE_COUNTUP);
                }
            }
            else
            {
                if(m_fScaleTimer < m_fScalePopTime)
                {
                    m_fScaleTimer += Time.deltaTime;

                    float fScalePopVal = m_ScalePopCurve.Evaluate(m_fScaleTimer / m_fScalePopTime);
                    m_Text.transform.localScale = new Vector3(fScalePopVal, fScalePopVal, fScalePopVal);

                    if(m_fScaleTimer >= m_fScalePopTime)
                    {
                        // Resets to unit scale so the pop ends at normal size whatever the curve's
                        // last value.
                        m_Text.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For coins, counts again from the current total to twice it: with 50 coins the text runs from
    /// 50 up to 100, followed by a new pop.
    /// </summary>
    public void DoubleCoins()
    {
        if(m_StatType == eStatType.COINS)
        {
            m_OriginalAmount = m_iDestinationScore;
            m_fCountupTimer = 0.0f;
            m_fScaleTimer = 0.0f;
        }
    }
}
