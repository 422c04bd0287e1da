/*
 * Handles one score line that a ball rises past, each line placed at a given score. Initialize
 * clears the bars this line spawned before and stores the score. It may add one highlight bar, for
 * the all-time best, the daily best or the previous score, and also a labelled bar when the score
 * is a multiple of 100. Update checks the ball each frame until it climbs above the line. It then
 * restyles whichever bars exist, plays their sounds, bursts fragments and reports the pass to the
 * LineManager once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{
    [SerializeField]
    LineManager lineManager;
    [SerializeField]
    Ball ball;
    [SerializeField]
    Bar1 hundredBar;
    [SerializeField]
    Bar2 bestBar;
    [SerializeField]
    Bar1 dailyBest;
    [SerializeField]
    Bar1 previous;


    [SerializeField]
    Sprite hund1, hund2, best1, best2, bestB1, bestB2;

    /// <summary>
    /// Stays -1 until Initialize sets it.
    /// </summary>
    [SerializeField]
    int scoreNumber = -1;

    /// <summary>
    /// Spawned bar instances, kept so Update can restyle them and the next Initialize can destroy
    /// them.
    /// </summary>
    [SerializeField]
    Bar1 hundredBarTemp = null;

    [SerializeField]
    Bar2 bestBarTemp = null;

    [SerializeField]
    Bar1 dailyBestTemp = null;

    [SerializeField]
    Bar1 previousTemp = null;

    [SerializeField]
    Fragment barEffect;

    [SerializeField]
    List<Sprite> spriteList;

    public bool passFlg;
    #region 初期化メソッド
    /// <summary>
    /// 初期化メソッド
    /// </summary>
    public void Initialize(int score)
    {
        // A line can be initialized again, so bars left from its previous score are removed first.
        if (hundredBarTemp != null) Destroy(hundredBarTemp.gameObject);

        if (bestBarTemp != null) Destroy(bestBarTemp.gameObject);

        if (dailyBestTemp != null) Destroy(dailyBestTemp.gameObject);

        if (previousTemp != null) Destroy(previousTemp.gameObject);

        scoreNumber = score;

        // Lets the new score be counted once more in Update.
        passFlg = false;

        // Only one highlight bar is chosen, in priority order. If 150 is both the high score and
        // the daily best, only the best bar appears. Scores of 32 or below never get one, and a
        // zero stored value never matches.
        if (scoreNumber > 32)
        {
            if (LineManager.HighScore != 0 && LineManager.HighScore == scoreNumber)
            {
                Bar2Generate();
            }
            else if (LoginTimer.DailyBest != 0&& LoginTimer.DailyBest == scoreNumber)
            {
                DailyGenerate();
            }
            else if (LineManager.PreviousScore != 0 && LineManager.PreviousScore == scoreNumber)
            {
                PreviousGenerate();
            }
        }

        // This check is separate from the one above, so 500 can get both a best bar and a hundred
        // bar. A score of 0 also passes and gets a bar labelled "0".
        if (scoreNumber % 100 == 0)
            Bar1Generate(scoreNumber);
    }
    #endregion
    void Update()
    {
        if (passFlg == false)
        {
            // Compares world heights: the pass fires on the first frame the ball is above the
            // line.
            if (this.transform.position.y < ball.transform.position.y)
            {

                if (hundredBarTemp != null)
                {
                    hundredBarTemp.image.sprite = hund2;
                    hundredBarTemp.hundredText.color = new Color(0.17f, 0.26f, 0.4f);
                    // This can only run when a hundred bar exists, so 1000 sets the flag but 300
                    // does not.
                    if (scoreNumber % 500 == 0)
                    {
                        LineManager.BridgeFlg = true;
                    }
                    FragmentGenerate();
                    AudioManager.Play(Audio.SeLine);
                }
                if (bestBarTemp != null)
                {
                    AudioManager.Play(Audio.SeBestScore);
                    bestBarTemp.image.sprite = best2;
                    bestBarTemp.bestBarImage.sprite = bestB2;
                    FragmentGenerate();
                }
                if (dailyBestTemp != null)
                {
                    AudioManager.Play(Audio.SeDailyBest);
                    dailyBestTemp.image.sprite = hund2;
                    dailyBestTemp.hundredText.color = new Color(0.17f, 0.26f, 0.4f);
                    FragmentGenerate();
                }
                if (previousTemp != null)
                {
                    previousTemp.image.sprite = hund2;
                    previousTemp.hundredText.color = new Color(0.17f, 0.26f, 0.4f);
                    FragmentGenerate();
                    AudioManager.Play(Audio.SeLine);
                }

                // Called once per pass, even when the line has no bars.
                lineManager.ScorePlus();
                passFlg = true;
            }
        }

    }

    #region フラグメント生成メソッド
    /// <summary>
    /// フラグメント生成メソッド
    /// </summary>
    void FragmentGenerate()
    {
        int randomAngle = 0;
        var range = 300f;
        // Spawns 30 fragments per call. A line with both a hundred bar and a best bar bursts 60.
        for (int i = 0; i < 30; i++)
        {
            var randomX = UnityEngine.Random.Range(-range, range);
            // The exclusive upper bound keeps the index inside spriteList, which must not be
            // empty.
            var randomNum = UnityEngine.Random.Range(0, spriteList.Count);
            randomAngle = UnityEngine.Random.Range(0, -360);
            var fragment = Instantiate(barEffect);
            fragment.transform.SetParent(this.transform, true);
            // The world position is set to the line's first, then only local x is replaced. Each
            // fragment starts at the line's height, scattered up to 300 units left or right.
            fragment.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
            fragment.transform.localPosition = new Vector3(randomX, fragment.transform.localPosition.y, fragment.transform.localPosition.z);

            fragment.GetComponent<Image>().sprite = spriteList[randomNum];

            fragment.Initialize(randomAngle, 0.3f, 0.7f, -1, 1);

            fragment.gameObject.SetActive(true);
        }
    }
    #endregion
    #region 100刻みのバー生成メソッド
    /// <summary>
    /// スコア感覚100刻みのバー生成メソッド
    /// </summary>
    void Bar1Generate(int score)
    {
        // Bar1Generate and the three bar methods below each clone a prefab, parent it to the line
        // at local origin with unit scale and store it in the matching field. Only this one sets
        // the label text.
        var barObj = Instantiate(hundredBar);
        barObj.transform.SetParent(this.transform, true);
        barObj.transform.localScale = new Vector3(1, 1, 1);
        barObj.transform.localPosition = Vector3.zero;
        barObj.hundredText.text = score.ToString();
        barObj.hundredText.color = new Color(0.09f, 0.18f, 0.3f);
        barObj.gameObject.SetActive(true);
        hundredBarTemp = barObj;
    }

    void Bar2Generate()
    {
        var barObj = Instantiate(bestBar);
        barObj.transform.SetParent(this.transform, true);
        barObj.transform.localScale = new Vector3(1, 1, 1);
        barObj.transform.localPosition = Vector3.zero;
        barObj.gameObject.SetActive(true);
        bestBarTemp = barObj;
    }

    void DailyGenerate()
    {
        var barObj = Instantiate(dailyBest);
        barObj.transform.SetParent(this.transform, true);
        barObj.transform.localScale = new Vector3(1, 1, 1);
        barObj.transform.localPosition = Vector3.zero;
        barObj.hundredText.color = new Color(0.09f, 0.18f, 0.3f);
        barObj.gameObject.SetActive(true);
        dailyBestTemp = barObj;
    }

    void PreviousGenerate()
    {
        var barObj = Instantiate(previous);
        barObj.transform.SetParent(this.transform, true);
        barObj.transform.localScale = new Vector3(1, 1, 1);
        barObj.transform.localPosition = Vector3.zero;
        barObj.hundredText.color = new Color(0.09f, 0.18f, 0.3f);
        barObj.gameObject.SetActive(true);
        previousTemp = barObj;
    }
    #endregion
}
