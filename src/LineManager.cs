/*
 * Runs one play session in which a ball follows the finger while rows of lines and background
 * panels scroll down by the shared static Speed each frame, and barriers or missiles are spawned
 * from a weighted table. Start loads the stage's weights and builds a ring of 50 recycled line
 * rows. Update then moves through three phases keyed on startButton, FirstFlg and secondFlg: it
 * starts the session, places the ball and spawns a first barrier once, then handles input and
 * movement every frame. Lifting the finger after a short grace period ends the run through
 * GameOver, which can offer a continue. Otherwise SaveData stores the scores in PlayerPrefs,
 * reports them to web services and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class LineManager : MonoBehaviour
{
    [SerializeField]
    public Cross.Android.Ad.AdControllerCustom adController;

    [SerializeField]
    private Camera cam;

    /// <summary>
    /// GameOver swaps the controller of this animator for cameraParentAnime2's and enables it to
    /// shake the camera; Continue disables it again.
    /// </summary>
    [SerializeField]
    private Animator cameraParentAnime; //カメラゆらゆら

    [SerializeField]
    private Animator cameraParentAnime2; //カメラゆらゆら

    [SerializeField]
    private GameObject tapToStart;

    [SerializeField]
    private GameObject helpObject;

    [SerializeField]
    private GameObject deathEffect;

    /// <summary>
    /// Template cloned by GenerateBarrier when buruList is empty.
    /// </summary>
    [SerializeField]
    private Missile buruMissile;

    /// <summary>
    /// Panels scroll and wrap in BackGroundMove; index 0 supplies the colour a fade starts from and
    /// the last index is checked for fade completion.
    /// </summary>
    [SerializeField]
    private List<Image> backGroundList;

    [SerializeField]
    private Text scoreText;

    [SerializeField]
    private Text tapText;

    [SerializeField]
    private Text fpsText;

    [SerializeField]
    private Ball ball;

    /// <summary>
    /// Barrier templates indexed by gimmick number; only numbers below StageData.Missile select
    /// from this list.
    /// </summary>
    [SerializeField]
    private List<Barrier> barrierList;

    [SerializeField]
    private Line line;

    [SerializeField]
    private Text atariHanteiText;

    [SerializeField]
    private Text speedLabel;

    [SerializeField]
    private Bururun bururun;

    [SerializeField]
    private GameObject shareButton;

    [SerializeField]
    private GameObject shareButton2;

    [SerializeField]
    private ImageColorListSet imageColorList;

    /// <summary>
    /// Missiles added by GenerateBarrier; a new one is spawned only while this list is empty, so
    /// later missile picks spawn just the empty nullBarrier.
    /// </summary>
    [SerializeField]
    private List<Missile> buruList;

    [SerializeField]
    private Barrier nullBarrier;

    [SerializeField]
    private Image gauge;

    [SerializeField]
    private GameObject gaugeParent;

    [SerializeField]
    private Fragment fragment;

    [SerializeField]
    private BigShadow bigShadow;

    [SerializeField]
    private GameObject continueDialog;

    /// <summary>
    /// Ring of MapSize * 2 rows; a row that scrolls off the bottom is moved above its predecessor
    /// in the array, and row 0 is moved above the last row.
    /// </summary>
    public Line[] lineArray;
    private int stageNumber = 1;
    /// <summary>
    /// Running row number handed to Line.Initialize; it grows each time a row is created or
    /// recycled, so it counts past 50.
    /// </summary>
    private int lineScoreNumber = 0;
    private int score = 0;
    private bool startButton = false;
    /// <summary>
    /// Static, so it keeps its value across the scene reload in SaveData, and nothing in this class
    /// resets it; once true, Update skips the start phase and goes straight to placing the ball.
    /// </summary>
    public static bool FirstFlg = false;
    private bool secondFlg = false;
    private Vector3 tapPosition = Vector3.zero;
    /// <summary>
    /// Countdown of 0.1 seconds armed on finger release; GameOver runs when it drops below zero,
    /// and a press before then disarms it.
    /// </summary>
    private float gameOverTimer = 0;
    private bool gameOverStart = false;
    /// <summary>
    /// Set by GameOver; while it and GameOverFlg are true, Update runs the shadow and waits to
    /// reload instead of moving the world.
    /// </summary>
    private bool gameOverLimit = false;
    /// <summary>
    /// Index in colorList of the current background colour; a fade targets colorCount + 1.
    /// </summary>
    private int colorCount = 0;
    /// <summary>
    /// True while the help overlay shows because the finger was lifted during the grace period; the
    /// play phase does nothing else until the next press.
    /// </summary>
    private bool helpFlg = false;
    /// <summary>
    /// Local units moved down per frame by rows and panels, not scaled by deltaTime; Missile and
    /// MissileRotate read it too, and being static it keeps its value across reloads.
    /// </summary>
    public static float Speed = 3.0f;
    public bool GameClearFlg { get; private set; }
    public bool GameOverFlg { get; private set; }
    public static int Score { get; private set; }
    public static int PreviousScore { get; private set; }
    public static float SpeedKeep { get; private set; }
    /// <summary>
    /// True while the game-over shadow runs; Start and Continue clear it.
    /// </summary>
    public static bool EndFlg { get; private set; }
    /// <summary>
    /// Continue sets it true; a help dismissal or a finger lift in Update's play phase sets it
    /// false.
    /// </summary>
    public static bool DestroyFlg { get; private set; }
    public bool bestBarGenerated = false;
    /// <summary>
    /// While true, BackGroundColorChange fades toward the next colour and clears the flag on
    /// arrival; Start clears it as well.
    /// </summary>
    public static bool BridgeFlg = false;
    public const string HighScoreSave = "HighScoreSave";
    /// <summary>
    /// Backed by PlayerPrefs, so an absent key reads as 0; the setter does not flush to disk, which
    /// is why SaveData calls PlayerPrefs.Save after writing.
    /// </summary>
    public static int HighScore
    {
        get { return PlayerPrefs.GetInt(HighScoreSave); }
        set { PlayerPrefs.SetInt(HighScoreSave, value); }
    }
    public const string SoundVolumeSave = "SoundVolumeSave";
    public static int SoundVolume
    {
        get { return PlayerPrefs.GetInt(SoundVolumeSave); }
        set { PlayerPrefs.SetInt(SoundVolumeSave, value); }
    }
    public const string GameClearSave = "GameClearSave";
    public static int GameClear
    {
        get { return PlayerPrefs.GetInt(GameClearSave); }
        set { PlayerPrefs.SetInt(GameClearSave, value); }
    }
    public const string PlayCountSave = "PlayCountSave";
    public static int PlayCount
    {
        get { return PlayerPrefs.GetInt(PlayCountSave); }
        set { PlayerPrefs.SetInt(PlayCountSave, value); }
    }
    /// <summary>
    /// Grace period in seconds: releasing while it is still at or above zero shows help instead of
    /// ending the run. GameOver and SaveData set it to -0.1 so help cannot appear again, and
    /// Continue restores 0.8.
    /// </summary>
    private float helpTimer = 0.8f;
    private Vector3 prevTapPosition = Vector3.zero;
    private Vector3 touchPosition = Vector3.zero;
    private Vector3 releasePosition = Vector3.zero;
    private float life = 1.0f;
    private bool sceneChangeFlg = false;
    /// <summary>
    /// Target for life: LifeDecrease grows life toward it, and LifePlus raises it.
    /// </summary>
    private float nextSize = 1.0f;
    private int gimmickCount = 0;
    /// <summary>
    /// Starts at -1, so the first draw from a non-empty table differs from it.
    /// </summary>
    private int prevListNumber = -1;
    /// <summary>
    /// While true, Update stops the world and shows the continue dialog once the shadow has risen
    /// far enough.
    /// </summary>
    private bool continueFlg = false;
    private bool gameOverStopFlg = false;
    /// <summary>
    /// Counts GameOver calls; a continue is offered only while it was below 2 before the call, that
    /// is, for the first two.
    /// </summary>
    private int continueCount = 0;
    /// <summary>
    /// Seconds that must pass after a game over before the scene may reload.
    /// </summary>
    private float gameOverLimitTime = 1.0f; //連続爆破防止用
    private const int MapSize = 25;
    private const int FrameRate = 60;
    /// <summary>
    /// A row whose local y falls below this is recycled to the top of the ring.
    /// </summary>
    private const int LimitY = -475;
    /// <summary>
    /// Spacing and wrap threshold for background panels, used the same way as 30 and LimitY for
    /// rows.
    /// </summary>
    private const float BackGroundRangeY = 849;
    private const float BackGroundLimit = -850;
    /// <summary>
    /// Weighted table: index i appears StageData.GimmickProbList[i] times, so a uniform draw picks
    /// by weight. For example, weights {2, 1} give {0, 0, 1}, and gimmick 0 comes up two times in
    /// three.
    /// </summary>
    private List<int> gimmickProbList;

    private List<Color> colorList = new List<Color>();

    // Use this for initialization
    void Start()
    {
        EndFlg = false;
        BridgeFlg = false;
        Application.targetFrameRate = FrameRate;
        // Must run before any GenerateBarrier call, because it builds gimmickProbList.
        Initialize(stageNumber);
        MapCreate();
        // Colours from imageColorList replace the empty default; if none exist, background
        // colouring is skipped here and BackGroundColorChange returns at once.
        if (imageColorList.ColorList.Count > 0)
        {
            colorList = imageColorList.ColorList;
        }
        if (colorList.Count == 0)
        {
            return;
        }
        for (int i = 0, count = backGroundList.Count; i < count; i++)
        {
            if (backGroundList[i] == null)
            {
                continue;
            }
            backGroundList[i].color = colorList[0];
        }
    }

    /// <summary>
    /// Loads the stage's settings through StageData.StageSet and rebuilds the weighted table;
    /// called from Start and from ScorePlus when the stage advances. A weight of 0 leaves that
    /// gimmick out of the table.
    /// </summary>
    private void Initialize(int levelNumber)
    {
        StageData.StageSet(levelNumber);
        gimmickProbList = new List<int>();
        for (int i = 0, count = StageData.GimmickProbList.Count; i < count; i++)
        {
            for (int j = 0, countj = StageData.GimmickProbList[i]; j < countj; j++)
            {
                gimmickProbList.Add(i);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Shows Speed minus 0.5, rounded up to one decimal: a Speed of 3.0 gives ceil(25) / 10, so
        // the label reads "Speed: 2.5".
        speedLabel.text = "Speed: " + ((Mathf.Ceil((Speed - 0.5f) * 10f) / 10f)).ToString();
        if (startButton == false)
        {
        }
        // Phase 1, on the first frame after StartButton: starts the session and swaps the start
        // prompt for the tap prompt.
        if (FirstFlg == false && startButton == true)
        {
            GameStart();
            FirstFlg = true;
            tapToStart.SetActive(false);
            tapText.gameObject.SetActive(true);            
        }
        else if(FirstFlg == true && secondFlg == false)
        {
            scoreText.gameObject.SetActive(true);
            ActiveBall();
            secondFlg = true;
            GenerateBarrier(400);
            tapText.gameObject.SetActive(false);
            TapAction();
        }
        else if(FirstFlg == true && secondFlg == true)
        {
            helpTimer -= Time.deltaTime;
            // A press while help shows dismisses it and resumes play.
            if (helpFlg && Input.GetMouseButtonDown(0))
            {
                GameOverFlg = false;
                helpFlg = false;
                helpObject.SetActive(false);
                ball.gameObject.SetActive(true);
                LineManager.DestroyFlg = false;
            }
            // Releasing within the grace period shows help rather than ending the run.
            if (helpTimer >= 0.0f && Input.GetMouseButtonUp(0))
            {
                GameOverFlg = true;
                helpFlg = true;
                helpObject.SetActive(true);
                ball.gameObject.SetActive(false);
            }
            if (helpFlg)
            {
                return;
            }
            // Returning here freezes scrolling until ContinueButton or NoContinueButton clears
            // continueFlg.
            if (continueFlg)
            {
                Vector3 shadowPos = bigShadow.transform.localPosition;
                if (shadowPos.y > 100.0f)
                {
                    continueDialog.SetActive(true);
                    bigShadow.ShadowStop();
                    return;
                }
            }
            // After GameOver the reload waits both for gameOverLimitTime to expire and for the
            // shadow to pass 750; SaveData runs first so the scores are stored before the scene
            // restarts.
            if (GameOverFlg == true && gameOverLimit == true)
            {
                gameOverLimitTime -= Time.deltaTime;
                bigShadow.ShadowStart();
                EndFlg = true;
                if (sceneChangeFlg == false && gameOverLimitTime < 0)
                {
                    if (bigShadow.transform.localPosition.y > 750)
                    {
                        sceneChangeFlg = true;
                        SaveData();
                        Application.LoadLevel(Application.loadedLevel);
                    }
                }
            }
            else
            {
                // A press restores the ball and disarms a pending game over.
                if (Input.GetMouseButtonDown(0))
                {
                    gameOverTimer = 0.1f;
                    gameOverStart = false;
                    ball.gameObject.SetActive(true);
                }
                // Release after the grace period arms the 0.1-second timer; releasePosition keeps
                // the ball's last spot for MoveBall.
                if (helpTimer < 0 && Input.GetMouseButtonUp(0))
                {
                    gameOverTimer = 0.1f;
                    gameOverStart = true;
                    ball.gameObject.SetActive(false);
                    releasePosition = ball.transform.position;
                    LineManager.DestroyFlg = false;
                }
                if (gameOverStart == true)
                {
                    gameOverTimer -= Time.deltaTime;
                    if (gameOverTimer < 0)
                    {
                        GameOver(false);
                    }
                }
                // Movement runs only in this branch, so rows, panels and the ball stop during a
                // game over.
                MoveBall();
                LineMove();
                BackGroundMove();
            }
        }
    }

    /// <summary>
    /// Handles input the way Update's play phase does, for the one frame of phase 2, but it moves
    /// nothing. The continue dialog waits for the shadow to pass 200 rather than 100, DestroyFlg is
    /// not cleared, and a tap alone can trigger the reload.
    /// </summary>
    private void TapAction()
    {
        helpTimer -= Time.deltaTime;
        if (helpFlg && Input.GetMouseButtonDown(0))
        {
            GameOverFlg = false;
            helpFlg = false;
            helpObject.SetActive(false);
            ball.gameObject.SetActive(true);
        }
        if (helpTimer >= 0.0f && Input.GetMouseButtonUp(0))
        {
            GameOverFlg = true;
            helpFlg = true;
            helpObject.SetActive(true);
            ball.gameObject.SetActive(false);
        }
        if (helpFlg)
        {
            return;
        }
        if (continueFlg)
        {
            Vector3 shadowPos = bigShadow.transform.localPosition;
            if (shadowPos.y > 200.0f)
            {
                continueDialog.SetActive(true);
                bigShadow.ShadowStop();
                return;
            }
        }
        if (GameOverFlg == true && gameOverLimit == true)
        {
            gameOverLimitTime -= Time.deltaTime;
            bigShadow.ShadowStart();
            EndFlg = true;
            // The && binds tighter than ||, so a press reloads at once even before the limit time
            // has passed or the shadow has risen.
            if (sceneChangeFlg == false)
                if (gameOverLimitTime < 0 && bigShadow.transform.localPosition.y > 750 || Input.GetMouseButtonDown(0))
                {
                    sceneChangeFlg = true;
                    SaveData();
                    Application.LoadLevel(Application.loadedLevel);
                }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                gameOverTimer = 0.1f;
                gameOverStart = false;
                ball.gameObject.SetActive(true);
            }
            if (helpTimer < 0 && Input.GetMouseButtonUp(0))
            {
                gameOverTimer = 0.1f;
                gameOverStart = true;
                ball.gameObject.SetActive(false);
                releasePosition = ball.transform.position;
            }
            if (gameOverStart == true)
            {
                gameOverTimer -= Time.deltaTime;
                if (gameOverTimer < 0)
                {
                    GameOver(false);
                }
            }
        }
    }

    /// <summary>
    /// Preloads an interstitial ad and sends the stored high score, daily best and running total to
    /// the ranking service.
    /// </summary>
    private void GameStart()
    {
        MainManager.LoadInterstitial();
        Cross.WebService.RankingService.InsertRanking(
            RankingManager.UserName, //ユーザー名
            HighScore, //ハイスコア
            LoginTimer.DailyBest, //毎日のベスト
            RankingManager.TotalScore, //合計
            0,
            0,
            0,
            null,
            null,
            null);
    }

    private void ActiveBall()
    {
        Vector3 tapPosition = Input.mousePosition;
        // ScreenToWorldPoint takes z as the distance from the camera, so a depth of 10 is given;
        // the local z is then forced to 0 so the ball sits in its parent's plane.
        tapPosition.z = 10;
        this.tapPosition = cam.ScreenToWorldPoint(tapPosition);
        ball.transform.position = this.tapPosition;
        ball.transform.localPosition = new Vector3(ball.transform.localPosition.x, ball.transform.localPosition.y, 0);
        ball.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only touch 0 is read. With no touch the screen position stays zero and the ball is parked at
    /// releasePosition.
    /// </summary>
    private void MoveBall()
    {
        Vector3 tapPosition = Vector3.zero;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            tapPosition = touch.position;
            // A touch ending arms the game-over timer the same way a mouse release does.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                gameOverTimer = 0.1f;
                gameOverStart = true;
                releasePosition = ball.transform.position;
                ball.gameObject.SetActive(false);
                return;
            }
        }
        this.tapPosition = cam.ScreenToWorldPoint(tapPosition);
        // Tests the screen position, not the converted world point, so zero means no touch this
        // frame.
        if (tapPosition == Vector3.zero)
        {
            ball.transform.position = releasePosition;
        }
        else
        {
            ball.transform.position = this.tapPosition;
        }
        // Places the ball 30 local units above the touch point.
        ball.transform.localPosition = new Vector3(ball.transform.localPosition.x, ball.transform.localPosition.y + 30, 0);
        prevTapPosition = this.tapPosition;
    }

    /// <summary>
    /// Ends play: the ball and score are hidden, and setting gameOverLimit moves Update into the
    /// shadow and reload branch. The continue offer is decided by continueCount.
    /// </summary>
    public void GameOver(bool collision)
    {
        if (continueCount < 2)
        {
            continueFlg = true;
        }
        continueCount++;
        // A negative helpTimer stops a later release from opening help.
        helpTimer = -0.1f;
        ball.gameObject.SetActive(false);
        scoreText.gameObject.SetActive(false);
        GameOverFlg = true;
        gameOverLimit = true;
        // Random.Range with int arguments excludes the maximum, so this returns 0 or 1 and each
        // shadow sound plays half the time.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AudioManager.Play(Audio.NewSeBigShadow1);
        }
        else
        {
            AudioManager.Play(Audio.NewSeBigShadow2);
        }
        AudioManager.Play(Audio.SeDeath);
        GenerateFragment();
        // Clearing the controller first makes the assignment load cameraParentAnime2's controller
        // afresh before the animator is enabled.
        cameraParentAnime.runtimeAnimatorController = null;
        cameraParentAnime.runtimeAnimatorController = cameraParentAnime2.runtimeAnimatorController;
        cameraParentAnime.enabled = true;
    }

    /// <summary>
    /// Picks a gimmick index from the weighted table and tries up to 30 times to get one different
    /// from the last pick. If every draw matches, the last draw is kept and prevListNumber stays
    /// unchanged.
    /// </summary>
    public void GenerateBarrier(float generateY)
    {
        int rand = UnityEngine.Random.Range(0, gimmickProbList.Count);
        int listNumber = gimmickProbList[rand];
        for (int i = 0; i < 30; i++)
        {
            rand = UnityEngine.Random.Range(0, gimmickProbList.Count);
            listNumber = gimmickProbList[rand];
            if (listNumber != prevListNumber)
            {
                prevListNumber = listNumber;
                break;
            }
        }

        // Gimmick numbers below StageData.Missile are barrier templates; any higher number spawns
        // a missile instead.
        if (listNumber < StageData.Missile)
        {
            Barrier obj = barrierList[listNumber];
            Barrier barrier = Instantiate(obj);
            // The clone is parented to the template's parent, then has its local scale and
            // position reset, so it starts at x 0 and at generateY in that space.
            barrier.transform.SetParent(obj.transform.parent, true);
            barrier.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            barrier.transform.localPosition = new Vector3(0, generateY, 0);
            barrier.name = obj.gameObject.name;
            barrier.gameObject.SetActive(true);
        }
        else
        {
            float randomX;
            if (buruList == null || buruList.Count == 0)
            {
                // Random.value lies in [0, 1], so the missile's x falls between -240 and 240.
                randomX = (UnityEngine.Random.value * 480) - 240;
                Missile obj = buruMissile;
                Missile missile = Instantiate(obj);
                missile.transform.SetParent(obj.transform.parent, true);
                missile.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                missile.transform.localPosition = new Vector3(randomX, generateY, 0);
                if (buruList.Count == 0) missile.Initialize(true);
                buruList.Add(missile);
                missile.gameObject.SetActive(true);
            }
            // An empty barrier is spawned at the same height for missile picks.
            Barrier obj2 = nullBarrier;
            Barrier  barrier2 = Instantiate(obj2);
            barrier2.transform.SetParent(obj2.transform.parent, true);
            barrier2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            barrier2.transform.localPosition = new Vector3(0, generateY, 0);
            barrier2.gameObject.SetActive(true);
        }
    }

    private void GenerateRepair()
    {

    }

    private void MapCreate()
    {
        //50マス分作る
        lineArray = new Line[MapSize * 2];
        // Rows start at the template's position and are stacked 30 units apart: for example, i = 3
        // sits 90 above it and gets row number 4.
        Vector3 defaultPosition = line.transform.localPosition;
        for (int i = 0, count = MapSize * 2; i < count; i++)
        {
            lineScoreNumber++;
            Line obj = line;
            Line l = Instantiate(obj);
            l.transform.SetParent(obj.transform.parent, true);
            l.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            l.transform.localPosition = new Vector3(defaultPosition.x, defaultPosition.y + (i * 30), defaultPosition.z);
            l.name = obj.name + "(" + i + ")";
            l.Initialize(lineScoreNumber);
            l.gameObject.SetActive(true);
            lineArray[i] = l;
        }
    }

    /// <summary>
    /// Each frame every row moves down by Speed. A row that has dropped below LimitY first jumps 30
    /// above the row before it in the array, or above the last row when it is row 0, and takes a
    /// new, higher row number.
    /// </summary>
    private void LineMove()
    {
        for (int i = 0, count = MapSize * 2; i < count; i++)
        {
            Vector3 linePos = lineArray[i].transform.localPosition;
            if (linePos.y < LimitY)
            {
                if (i - 1 >= 0)
                {
                    lineArray[i].transform.localPosition = new Vector3(linePos.x, lineArray[i - 1].transform.localPosition.y + 30, linePos.z);
                }
                else
                {
                    lineArray[i].transform.localPosition = new Vector3(linePos.x, lineArray[MapSize * 2 - 1].transform.localPosition.y + 30, linePos.z);
                }
                lineScoreNumber++;
                lineArray[i].Initialize(lineScoreNumber);
            }
            lineArray[i].transform.localPosition = new Vector3(lineArray[i].transform.localPosition.x, lineArray[i].transform.localPosition.y - Speed, lineArray[i].transform.localPosition.z);
        }
        BackGroundColorChange();
    }

    /// <summary>
    /// Called per point. Every 100 points the score animation restarts from its first frame.
    /// </summary>
    public void ScorePlus()
    {
        score++;
        scoreText.text = score.ToString();
        if (score % 100 == 0)
        {
            scoreText.GetComponent<Animator>().enabled = true;
            scoreText.GetComponent<Animator>().Play("ScoreText", 0, 0.0f);
        }
        // Reaching StageData.NextScore below the last stage reloads the weights for the next
        // stage. Otherwise every 250 points adds 0.25 to Speed, up to 9, so a score of 250 takes
        // 3.0 to 3.25.
        if (score >= StageData.NextScore && StageData.StageMax > stageNumber)
        {
            Debug.Log("AAA");
            stageNumber++;
            Initialize(stageNumber);
        }
        else
        if (score % 250 == 0)
        {
            if (Speed < 9.0f)
            {
                Speed += 0.25f;
                if (Speed >= 9.0f)
                {
                    Speed = 9.0f;
                }
            }
        }
    }

    /// <summary>
    /// Adds 0.5 while Speed is below 30.5: 30.0 becomes 30.5, and further presses do nothing.
    /// </summary>
    public void SpeedUP()
    {
        if (Speed < 30.5f)
        {
            Speed += 0.5f;
            speedLabel.text = "Speed: " + ((Mathf.Ceil((Speed - 0.5f) * 10f) / 10f)).ToString();
        }
    }

    /// <summary>
    /// Subtracts 0.5 while Speed is at least 1: 1.0 becomes 0.5, after which presses do nothing.
    /// </summary>
    public void SpeedDown()
    {
        if (Speed >= 1)
        {
            Speed -= 0.5f;
            speedLabel.text = "Speed: " + ((Mathf.Ceil((Speed - 0.5f) * 10f) / 10f)).ToString();
        }
    }

    /// <summary>
    /// Toggles the ball's BoxCollider and updates the label to show whether hit detection is on.
    /// </summary>
    public void AtariHantei()
    {
        if(!ball.GetComponent<BoxCollider>().enabled)
        {
            ball.GetComponent<BoxCollider>().enabled = true;
            atariHanteiText.text = "当たり判定 ON";
        }
        else
        {
            ball.GetComponent<BoxCollider>().enabled = false;
            atariHanteiText.text = "当たり判定 OFF";
        }
    }

    public void StartButton()
    {
        startButton = true;
    }

    /// <summary>
    /// Same wrap scheme as LineMove: a panel below -850 jumps 849 above the panel before it, or
    /// above the last panel when it is panel 0, and every panel moves down by Speed.
    /// </summary>
    private void BackGroundMove()
    {
        for (int i = 0, count = backGroundList.Count; i < count; i++)
        {
            Vector3 bgPos = backGroundList[i].transform.localPosition;
            if (bgPos.y < BackGroundLimit)
            {
                if (i - 1 >= 0)
                {
                    backGroundList[i].transform.localPosition = new Vector3(bgPos.x, backGroundList[i - 1].transform.localPosition.y + BackGroundRangeY, bgPos.z);
                }
                else
                {
                    backGroundList[i].transform.localPosition = new Vector3(bgPos.x, backGroundList[backGroundList.Count - 1].transform.localPosition.y + BackGroundRangeY, bgPos.z);
                }
            }
            backGroundList[i].transform.localPosition = new Vector3(backGroundList[i].transform.localPosition.x, backGroundList[i].transform.localPosition.y - Speed, backGroundList[i].transform.localPosition.z);
        }
    }

    /// <summary>
    /// Counts the play in PlayerPrefs and saves it, reports the count, and sets startButton so the
    /// next Update starts the session. With vSyncCount 1 the frame rate follows the display
    /// refresh, and Application.targetFrameRate is ignored.
    /// </summary>
    public void FirstStart()
    {
        LoginTimer.OnePlayCount++;
        PlayCount++;
        PlayerPrefs.Save();
        Cross.WebService.Service.UpdateInt02(PlayCount,null,null,null);
        StartButton();
        bururun.GameStart();
        AudioManager.Play(Audio.SeAllButton);
        shareButton.SetActive(false);
        shareButton2.SetActive(false);
        QualitySettings.vSyncCount = 1;
    }

    //背景の色を替える
    private void BackGroundColorChange()
    {
        // Needs BridgeFlg to be set. It reads colorList[colorCount + 1], so a fade needs at least
        // two colours.
        if (colorList.Count == 0)
        {
            return;
        }
        if (BridgeFlg)
        {
            // Each channel steps 0.005 per call toward the target and clamps on arrival: red going
            // from 0.2 to 0.8 takes 120 calls, which is about two seconds at 60 frames per second.
            float size = 0.005f;
            int listNumber = colorCount + 1;
            Color currentColor = backGroundList[0].color;
            Color nextColor = colorList[listNumber];
            float r = currentColor.r, g = currentColor.g, b = currentColor.b;

            if (currentColor.r < nextColor.r)
            {
                r = currentColor.r + size;
                if (r >= nextColor.r)
                {
                    r = nextColor.r;
                }
            }
            else if (currentColor.r > nextColor.r)
            {
                r = currentColor.r - size;
                if (r <= nextColor.r)
                {
                    r = nextColor.r;
                }
            }
            if (currentColor.g < nextColor.g)
            {
                g = currentColor.g + size;
                if (g >= nextColor.g)
                {
                    g = nextColor.g;
                }
            }
            else if (currentColor.g > nextColor.g)
            {
                g = currentColor.g - size;
                if (g <= nextColor.g)
                {
                    g = nextColor.g;
                }
            }
            if (currentColor.b < nextColor.b)
            {
                b = currentColor.b + size;
                if (b >= nextColor.b)
                {
                    b = nextColor.b;
                }
            }
            else if (currentColor.b > nextColor.b)
            {
                b = currentColor.b - size;
                if (b <= nextColor.b)
                {
                    b = nextColor.b;
                }
            }

            for (int i = 0, count = backGroundList.Count; i < count; i++)
            {
                if (backGroundList[i] == null)
                {
                    continue;
                }
                backGroundList[i].color = new Color(r, g, b);
                // The fade ends when the last panel matches the target; colorCount then advances,
                // or wraps to 0 after the final colour, and BridgeFlg is cleared.
                if (backGroundList[count - 1].color == colorList[listNumber])
                {
                    if (listNumber >= colorList.Count - 1)
                    {
                        colorCount = 0;
                    }
                    else
                    {
                        colorCount = listNumber;
                    }
                    BridgeFlg = false;
                }
            }
        }
    }

    /// <summary>
    /// Grows life by 0.01 per call while it is below nextSize. Otherwise it shrinks life by 0.001,
    /// clamped at 0, and pulls nextSize down with it, so only LifePlus can start growth again. Life
    /// sets the ball's scale and the gauge fill.
    /// </summary>
    private void LifeDecrease()
    {
        if (nextSize > life)
        {
            life += 0.01f;
        }
        else
        {
            life -= 0.001f;
            if (life < 0)
            {
                life = 0;
            }
            nextSize = life;
        }
        ball.transform.localScale = new Vector3(life, life, 1.0f);
        gauge.fillAmount = life;
    }

    public void LifePlus()
    {
        nextSize += 0.01f;
    }

    /// <summary>
    /// Spawns 20 fragments at the ball's local position, each with a random whole-degree angle from
    /// 0 to 359.
    /// </summary>
    private void GenerateFragment()
    {
        int rand = 0;
        for (int i = 0; i < 20; i++)
        {
            rand = UnityEngine.Random.Range(0, 360);
            Fragment frag = Instantiate(fragment);
            frag.transform.SetParent(fragment.transform.parent, true);
            frag.transform.localPosition = new Vector3(ball.transform.localPosition.x, ball.transform.localPosition.y, 0);
            frag.Initialize(rand, 0.3f, 0.7f, -0.7f, 0.7f);
            frag.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Scrolling adds Speed per frame without deltaTime, so timeScale 0 alone would not stop it.
    /// Speed is therefore parked in SpeedKeep and zeroed, then restored on resume.
    /// </summary>
    public void TimePause()
    {
        if (Time.timeScale == 1.0f)
        {
            Time.timeScale = 0;
            SpeedKeep = Speed;
            Speed = 0;
        }
        else
        {
            Time.timeScale = 1.0f;
            Speed = SpeedKeep;
        }
    }

    /// <summary>
    /// Clears every game-over state back to its starting values (limit time 1.0, grace 0.8), resets
    /// the shadow and stops the camera shake, then shows an ad.
    /// </summary>
    private void Continue()
    {
        continueFlg = false;
        continueDialog.SetActive(false);
        gameOverTimer = 0.1f;
        gameOverStart = false;
        scoreText.gameObject.SetActive(true);
        GameOverFlg = false;
        gameOverLimit = false;
        gameOverLimitTime = 1.0f;
        bigShadow.ShadowStop();
        bigShadow.ShadowReset();
        helpTimer = 0.8f;
        cameraParentAnime.enabled = false;
        EndFlg = false;
        LineManager.DestroyFlg = true;
        //広告
        Cross.UnityAdsManager.Show(null);
    }

    /// <summary>
    /// With continueFlg cleared and the shadow restarted, Update's game-over branch goes on to the
    /// reload.
    /// </summary>
    private void NoContinue()
    {
        continueFlg = false;
        continueDialog.SetActive(false);
        bigShadow.ShadowStart();
    }

    public void ContinueButton()
    {
        Continue();
    }

    public void NoContinueButton()
    {
        NoContinue();
    }

    /// <summary>
    /// Puts the game into its ended state and publishes score through the static Score and
    /// PreviousScore for the next scene. It adds score to the running total and saves a new high
    /// score or daily best, raising the matching Bururun flag. It then reports the results to the
    /// leaderboard, analytics and web services.
    /// </summary>
    private void SaveData()
    {
        continueFlg = true;
        helpTimer = -0.1f;
        ball.gameObject.SetActive(false);
        scoreText.gameObject.SetActive(false);
        GameOverFlg = true;
        Score = score;
        PreviousScore = score;
        RankingManager.TotalScore += score;
        if (score > HighScore)
        {
            HighScore = score;
            PlayerPrefs.Save();
            Bururun.HighScoreFlg = true;
            Cross.WebService.Service.UpdateInt01(HighScore, null, null, null);
        }
        if (score > LoginTimer.DailyBest)
        {
            LoginTimer.DailyBest = score;
            PlayerPrefs.Save();
            Bururun.DailyBestFlg = true;
        }
        Bururun.SecondFlg = true;
        GooglePlayGamesManager.GooglePlayScoreSet(HighScore, "YOUR_LEADERBOARD_ID");
        Cross.Android.Analytics.AnalyticsManager.SendScreenView("Result");


        Cross.WebService.Service.InsertCommonHistory(1, Utility.GenerateId,null,null,
            stageNumber, score, null, null, null, null, null, null, null, null,
            null, null,null,null,null, null, null, null, null,
            null, null, null, null, null,
            null, null, null,null,null,null,null, null, null);

        Cross.WebService.RankingService.InsertRanking(
            RankingManager.UserName, //ユーザー名
            HighScore, //ハイスコア
            LoginTimer.DailyBest, //毎日のベスト
            RankingManager.TotalScore, //合計
            0,
            0,
            0,
            null,
            null,
            null);
    }
}
