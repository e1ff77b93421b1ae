/*
 * Counts the run's score up on the results screen, and swaps to a high score display the moment
 * the shown value passes the stored high score. The timing matches the generic stat count-up: a
 * delay, a curve-driven count, then a scale pop applied to both score texts. The high score is
 * read once per enable. Crossing it also tells the results player to play its celebration
 * animation.
 */
using UnityEngine;
using TMPro;

public class cResultsScoreCountUp : MonoBehaviour
{
    public float m_fInitialDelay;
    public float m_fCountupTime = 2.0f;

    public float m_fScalePopTime = 0.5f;

    private float m_fInitialDelayTimer;

    private float m_fCountupTimer;
    public AnimationCurve m_AnimCurve;

    private float m_fScaleTimer;
    public AnimationCurve m_ScalePopCurve;

    private int m_iDestinationScore;
    private int m_OriginalAmount;

    public GameObject m_HighscoreHolder;
    public GameObject m_StandardScoreHolder;
    public TextMeshProUGUI m_StandardScoreText;
    public TextMeshProUGUI m_HighscoreText;

    public cResultsPlayer m_Player;

    /// <summary>
    /// Set once per enable, so the display swap and the celebration happen at most one time.
    /// </summary>
    private bool m_bIsHighscore;
    private int m_CurrentHighscore;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        m_HighscoreHolder.SetActive(false);
        m_StandardScoreHolder.SetActive(true);

        m_StandardScoreText.SetText("0");
        m_OriginalAmount = 0;

        // Forces a positive count time for the division in Update.
        if (m_fCountupTime <= 0.0f)
        {
            m_fCountupTime = 0.1f;
        }

        m_fInitialDelayTimer = m_fInitialDelay;

        m_fCountupTimer = 0.0f;

        m_fScaleTimer = 0.0f;

        m_bIsHighscore = false;

        m_iDestinationScore = cSaveDataComponent_Stats.GetInstance().GetStatAsInt(cSaveDataComponent_Stats.eStats.PLAYER_SCORE, cSaveDataComponent_Stats.eStatType.TEMP_STAT);

        // A zero score jumps both timers to their ends, so neither the count nor the high score
        // swap happens.
        if (m_iDestinationScore == 0)
        {
            m_fInitialDelayTimer = m_fInitialDelay;
            m_fCountupTimer = m_fCountupTime;
            m_fScaleTimer = m_fScalePopTime;
        }

        // Read once here and compared against each shown value during the count.
        m_CurrentHighscore = cSaveDataComponent_Player.GetInstance().GetSaveData().GetHighScore();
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

            if (m_fInitialDelayTimer <= 0.0f)
            {
                m_fInitialDelayTimer = 0.0f;
            }
        }

        // Zero is reached only through the snap above; a negative initial delay leaves the count
        // unstarted.
        if (m_fInitialDelayTimer == 0.0f)
        {
            if (m_fCountupTimer < m_fCountupTime)
            {
                cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.SCORE_COUNTUP, 0.1f);

                // The last frame of the count shows the final score, which the check below sees too.
                int iScoreToShow = m_fCountupTimer + Time.deltaTime >= m_fCountupTime ? m_iDestinationScore : (int)(m_iDestinationScore * m_AnimCurve.Evaluate(m_fCountupTimer / m_fCountupTime));

                // The test is strictly greater. With a stored high score of 150, a final score of
                // 150 never swaps, while 151 swaps on the frame the count first shows more than
                // 150.
                if (m_bIsHighscore  == false && iScoreToShow > m_CurrentHighscore)
                {
                    m_bIsHighscore = true;
                    m_HighscoreHolder.SetActive(true);
                    m_StandardScoreHolder.SetActive(false);

                    if (m_Player != null)
                    {
                        m_Player.PlayAnim(true);
                    }
                }

                // Both texts are kept equal so the swap shows the same number.
                m_HighscoreText.SetText("{0}", iScoreToShow + m_OriginalAmount);
                m_StandardScoreText.SetText("{0}", iScoreToShow + m_OriginalAmount);

                m_fCountupTimer += Time.deltaTime;
                if (m_fCountupTimer >= m_fCountupTime)
                {
                    m_fCountupTimer = m_fCountupTime;
                    // The final frame writes the target directly; m_OriginalAmount is always zero
                    // here, so this matches the count's sum.
                    m_StandardScoreText.SetText("{0}", m_iDestinationScore);
                    m_HighscoreText.SetText("{0}", m_iDestinationScore);

                    cAudioManager.GetInstance().StopSound(cAudioManager.eSound.SCORE_COUNTUP);
                }
            }
            else
            {
                if (m_fScaleTimer < m_fScalePopTime)
                {
                    m_fScaleTimer += Time.deltaTime;

                    float fScalePopVal = m_ScalePopCurve.Evaluate(m_fScaleTimer / m_fScalePopTime);
                    // Both texts share one scale so they stay the same whichever holder is
                    // showing.
                    m_StandardScoreText.transform.localScale = m_HighscoreText.transform.localScale = new Vector3(fScalePopVal, fScalePopVal, fScalePopVal);

                    if (m_fScaleTimer >= m_fScalePopTime)
                    {
                        m_StandardScoreText.transform.localScale = m_HighscoreText.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    }
                }
            }
        }
    }
}
