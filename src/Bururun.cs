/*
 * Runs the title and result screen. Start fills the score texts from LineManager's static scores,
 * applies the saved sound setting and chosen BGM, and picks a title variant. Each frame, Update
 * checks the two intro animators, shows the panel chosen by the static SecondFlg, HighScoreFlg and
 * DailyBestFlg, and swaps the first title objects for the second ones near the end of the
 * animation. GameStart puts closing animations on the panels and ivy and sets endFlg, which stops
 * Update. The remaining public methods handle the sound toggle, BGM check marks and ad callbacks.
 * AppRate keeps a play counter in PlayerPrefs for the review prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bururun : MonoBehaviour
{
    [SerializeField]
    private LineManager         lineManager;
    [SerializeField]
    private GameObject          finger;
    [SerializeField]
    private GameObject          buttonParent;
    [SerializeField]
    private Animator            animator;
    [SerializeField]
    private Animator            left;
    [SerializeField]
    private Animator            right;
    [SerializeField]
    private Animator            tyoro;
    [SerializeField]
    private Animator            titleLogoParent;
    [SerializeField]
    private Animator            gameOverLogoParent;
    [SerializeField]
    private Animator            bestResultParent;
    [SerializeField]
    private Animator            dailyResultParent;
    [SerializeField]
    private Animator            bururunClose;
    [SerializeField]
    private Animator            leftCloseAnim;
    [SerializeField]
    private Animator            rightCloseAnim;
    [SerializeField]
    private Animator            tyoroCloseAnim;
    [SerializeField]
    private Animator            logoCloseAnim;
    [SerializeField]
    private ImageChange         imageChange;
    [SerializeField]
    private ImageChangeCustomB  imageChangeOff;
    [SerializeField]
    private ImageChange         eyeImageChange;
    [SerializeField]
    private Text                titleBestScoreText;
    [SerializeField]
    private Text                resultScoreText1;
    [SerializeField]
    private Text                resultBestScoreText1;
    [SerializeField]
    private Text                resultScoreText2;
    [SerializeField]
    private Text                resultBestScoreText2;
    [SerializeField]
    private Image               image;
    [SerializeField]
    private Sprite              spriteOn;
    [SerializeField]
    private Sprite              spriteOff;
    [SerializeField]
    private Leaf                leaf;
    [SerializeField]
    private List<Sprite>        leafSpriteList;
    [SerializeField]
    private ReviewDialog        reviewDialog;
    [SerializeField]
    private Image               check1;
    [SerializeField]
    private Image               check2;
    [SerializeField]
    private Image               check3;
    [SerializeField]
    private Image               checkONOFF;
    
    protected AnimatorStateInfo animInfo;
    /// <summary>
    /// These static flags outlive the scene and are read on the next Start and Update. SecondFlg
    /// means a round has been played, which selects a result panel instead of the title logo.
    /// </summary>
    public static bool          SecondFlg;
    public static bool          HighScoreFlg;
    public static bool          DailyBestFlg;
    
    private bool                firstFlg;
    /// <summary>
    /// Set by GameStart. Once true, Update returns at once, so panels and buttons are not
    /// re-enabled during the closing animation.
    /// </summary>
    private bool                endFlg;

    protected AnimatorStateInfo firstTutaAnimInfo;
    [SerializeField]
    private Animator            firstTutaAnim;
    protected AnimatorStateInfo firstTutaAnimInfo2;
    [SerializeField]
    private Animator            firstTutaAnim2;
    [SerializeField]
    private GameObject          firstTitleObject;
    [SerializeField]
    private GameObject          secondTitleObject;
    [SerializeField]
    private GameObject          firstTitleObject2;
    [SerializeField]
    private GameObject          secondTitleObject2;
    [SerializeField]
    private GameObject          title1;
    [SerializeField]
    private GameObject          title2;
    [SerializeField]
    private GameObject          startButton;
    [SerializeField]
    private Animator            ivyAnimUp;
    [SerializeField]
    private Animator            ivyAnimDown;
    [SerializeField]
    private Animator            ivyAnimUp2;
    [SerializeField]
    private Animator            ivyAnimDown2;
    [SerializeField]
    private Animator            ivyCloseUp;
    [SerializeField]
    private Animator            ivyCloseDown;
    /// <summary>
    /// Countdown in seconds until LeafGenerate may spawn its next leaf.
    /// </summary>
    private float                leafTimer;


    // Use this for initialization
    private void Start ()
    {
		// Leaf.Update destroys every leaf while LineManager.FirstFlg is true, so this must be
		// cleared for leaves spawned here to survive.
		LineManager.FirstFlg = false;

		this.imageChange.enabled = false;// Image(自前)スクリプトを無効化
		this.eyeImageChange.enabled = false;// Image(自前)スクリプトを無効化

		titleBestScoreText.text = "" + LineManager.HighScore;
		resultScoreText1.text = "" + LineManager.Score;
		resultBestScoreText1.text = "" + LineManager.HighScore;
		resultScoreText2.text = "" + LineManager.Score;
		resultBestScoreText2.text = "" + LineManager.HighScore;

		// A SoundVolume of 1 means muted and 0 means sound on, so 0 shows spriteOn.
		if( LineManager.SoundVolume == 1 ) {
			AudioListener.volume = 0;
		}
		if( LineManager.SoundVolume == 0 ) {
			image.sprite = spriteOn;
		} else {
			image.sprite = spriteOff;
		}

		// The review counter advances only when returning from a played round, not on the first
		// launch.
		if( SecondFlg ) {
			AppRate();
        }
		AudioManager.Play( Audio.BgmTitle );
		if( HighScoreFlg ) {
			AudioManager.Play( Audio.SeBestScore );
		}
		// Syncs the BGM check marks and the sound checkbox with the stored settings.
		BgmFirst( AudioManager.BgmNumber );
        startButton.SetActive(true);
		// A new high score and a daily best both use title2.
		if(HighScoreFlg){
			title2.SetActive(true);
		} else if (DailyBestFlg){
			title2.SetActive(true);
		} else {
			title1.SetActive(true);
		}
		AudioManager.Play( Audio.NewSeGasaGasa );
	}

    // Update is called once per frame
    void Update ()
	{
		if( this.endFlg ) {
			return;
		}
		
        // Only runs once the animator has a controller, because GetCurrentAnimatorStateInfo is
        // read below.
        if (this.firstTutaAnim.runtimeAnimatorController != null)
        {
            firstTutaAnimInfo = this.firstTutaAnim.GetCurrentAnimatorStateInfo(0);
            // normalizedTime is not negative while a state plays, so this branch runs every frame.
            // LeafGenerate is therefore called each frame and relies on its own timer.
            if (firstTutaAnimInfo.normalizedTime >= 0f)
            {
                if ( !SecondFlg )
                {
                    titleLogoParent.gameObject.SetActive(true);
                }else if(SecondFlg && HighScoreFlg){
                    bestResultParent.gameObject.SetActive(true);
                    LeafGenerate();
                }else if(SecondFlg && DailyBestFlg){
                    dailyResultParent.gameObject.SetActive(true);
                    LeafGenerate();
                }else
                {
                    gameOverLogoParent.gameObject.SetActive(true);
                }

                buttonParent.SetActive(true);
            }
            // At 0.99 the first loop of the intro animation has nearly finished, and the first
            // title objects are replaced by the second ones.
            if(firstTutaAnimInfo.normalizedTime >= 0.99f){
                firstTitleObject.SetActive(false);
                secondTitleObject.SetActive(true);
                firstTitleObject2.SetActive(false);
                secondTitleObject2.SetActive(true);
            }
        }
        // Same reveal logic for the second intro animator. Either animator alone is enough to show
        // the panels.
        if (this.firstTutaAnim2.runtimeAnimatorController != null)
        {
            firstTutaAnimInfo2 = this.firstTutaAnim2.GetCurrentAnimatorStateInfo(0);
            if (firstTutaAnimInfo2.normalizedTime >= 0f)
            {
                if ( !SecondFlg )
                {
                    titleLogoParent.gameObject.SetActive(true);
                }else if(SecondFlg && HighScoreFlg){
                    bestResultParent.gameObject.SetActive(true);
                    LeafGenerate();
                }else if(SecondFlg && DailyBestFlg){
                    dailyResultParent.gameObject.SetActive(true);
                    LeafGenerate();
                }else
                {
                    gameOverLogoParent.gameObject.SetActive(true);
                }

                buttonParent.SetActive(true);
            }
            if(firstTutaAnimInfo2.normalizedTime >= 0.99f){
                firstTitleObject.SetActive(false);
                secondTitleObject.SetActive(true);
                firstTitleObject2.SetActive(false);
                secondTitleObject2.SetActive(true);
            }
        }
    }

    public void GameStart()
    {
		// Clears the result flags so the next Start and Update do not show a best-score panel
		// unless the round sets them again.
		HighScoreFlg = false;
		DailyBestFlg = false;
        firstTitleObject.SetActive(false);
        secondTitleObject.SetActive(true);
        firstTitleObject2.SetActive(false);
        secondTitleObject2.SetActive(true);
        // Replaces the controllers on all four panels with the logo closing controller, so
        // whichever panel is visible plays its close animation.
        titleLogoParent.runtimeAnimatorController = logoCloseAnim.runtimeAnimatorController;
        gameOverLogoParent.runtimeAnimatorController = logoCloseAnim.runtimeAnimatorController;
        bestResultParent.runtimeAnimatorController = logoCloseAnim.runtimeAnimatorController;
        dailyResultParent.runtimeAnimatorController = logoCloseAnim.runtimeAnimatorController;

        // The ivy animators likewise switch to their closing up and down controllers.
        ivyAnimUp.runtimeAnimatorController = ivyCloseUp.runtimeAnimatorController;
        ivyAnimDown.runtimeAnimatorController = ivyCloseDown.runtimeAnimatorController;
        ivyAnimUp2.runtimeAnimatorController = ivyCloseUp.runtimeAnimatorController;
        ivyAnimDown2.runtimeAnimatorController = ivyCloseDown.runtimeAnimatorController;
        startButton.SetActive(false);

		this.endFlg = true;
        buttonParent.SetActive(false);
		// Starts the selected BGM by casting the stored number back to Audio.
		AudioManager.Play( (Audio)AudioManager.BgmNumber );
    }

	/// <summary>
	/// Resets the count field of all three image-change components together, so they restart in
	/// step.
	/// </summary>
	public void BururunTouch()
	{
		this.imageChange.count = 0;
		this.imageChangeOff.count = 0;
		this.eyeImageChange.count = 0;
    }

    /// <summary>
    /// Spawns at most one leaf per call, then waits a random 0.05 to 0.1 seconds. leafSpriteList
    /// must hold at least one sprite, or the index below is out of range.
    /// </summary>
    private void LeafGenerate()
	{
		this.leafTimer -= Time.deltaTime;
		if( this.leafTimer > 0 ) {
			return;
		}

		// Gives an x in [-240, 240). For example, a value of 0.25 gives -120.
		float randomX = Random.value * 480 - 240;
		int randomSprite = Random.Range( 0, this.leafSpriteList.Count );
		Leaf leaf = Instantiate( this.leaf );
		// The clone joins the template's parent. Its scale is then reset, because keeping the
		// world position can change local scale.
		leaf.transform.SetParent( this.leaf.transform.parent, true );
		leaf.transform.localScale = new Vector3( 1, 1, 1 );
		leaf.transform.localPosition = new Vector3(
			randomX,
			this.leaf.transform.localPosition.y,
			this.leaf.transform.localPosition.z );
		leaf.gameObject.SetActive( true );
		leaf.Initialize( this.leafSpriteList[randomSprite] );

		this.leafTimer = Random.Range( 0.05f, 0.1f );
	}

	/// <summary>
	/// Toggles SoundVolume between 0 (on) and 1 (muted). It also switches which image-change
	/// component is enabled, resets all counts, sets the AudioListener volume, and shows or hides
	/// checkONOFF through alpha.
	/// </summary>
	public void SoundSwitch()
    {
		if( LineManager.SoundVolume == 0 ) {
			LineManager.SoundVolume = 1;
            this.imageChange.enabled = false;
            this.imageChangeOff.enabled = true;
            this.imageChange.count = 0;
            this.imageChangeOff.count = 0;
            this.eyeImageChange.count = 0;
            AudioListener.volume = 0;
            this.checkONOFF.color = new Color(1f, 1f, 1f, 0f);
		} else {
			LineManager.SoundVolume = 0;
            this.imageChange.enabled = true;
            this.imageChangeOff.enabled = false;
            this.imageChange.count = 0;
            this.imageChangeOff.count = 0;
            this.eyeImageChange.count = 0;
            AudioListener.volume = 1;
            this.checkONOFF.color = new Color(1f, 1f, 1f, 1f);
        }
    }

	/// <summary>
	/// Hides the finger only when an ad was actually shown.
	/// </summary>
	public void AdCheck( bool adShown )
	{
		if( adShown ) {
			finger.SetActive( false );
		}
	}

	/// <summary>
	/// Restores the finger whatever the argument is.
	/// </summary>
	public void AdFinish( bool aa )
	{
		finger.SetActive( true );
	}

    /// <summary>
    /// The appRateSave count grows by one for each call while appRateFlg is 0 (GetInt returns 0 for
    /// a missing key). The dialog opens only when the count is exactly 10, so it appears once as
    /// the count moves past 10.
    /// </summary>
    private void AppRate()
    {
		if( PlayerPrefs.GetInt( "appRateFlg" ) == 0 ) {
			PlayerPrefs.SetInt( "appRateSave", PlayerPrefs.GetInt( "appRateSave" ) + 1 );
		}
		PlayerPrefs.Save();

		if( PlayerPrefs.GetInt( "appRateSave" ) == 10 && PlayerPrefs.GetInt( "appRateFlg" ) == 0 ) {
			this.reviewDialog.Show();
			PlayerPrefs.Save();
		}
	}

	public void BgmTestPlay( int bgm )
	{
		AudioManager.Play( (Audio)bgm );
	}

	/// <summary>
	/// Stores the chosen BGM and marks its check mark by alpha. A value that matches none of the
	/// three tracks leaves the marks unchanged.
	/// </summary>
	public void BgmSet( int bgm )
	{
		AudioManager.BgmNumber = bgm;
		PlayerPrefs.Save();
		if( bgm == (int)Audio.BgmOriginal ) {
			check1.color = new Color( 1, 1, 1, 1 );
			check2.color = new Color( 1, 1, 1, 0 );
			check3.color = new Color( 1, 1, 1, 0 );
		}
        if (bgm == (int)Audio.BgmOde)
        {
            check1.color = new Color(1, 1, 1, 0);
            check2.color = new Color(1, 1, 1, 1);
            check3.color = new Color(1, 1, 1, 0);
        }
        if (bgm == (int)Audio.BgmHw)
        {
            check1.color = new Color(1, 1, 1, 0);
            check2.color = new Color(1, 1, 1, 0);
            check3.color = new Color(1, 1, 1, 1);
        }


    }

    /// <summary>
    /// Same check-mark logic as BgmSet, without saving. It also shows checkONOFF when sound is on
    /// (SoundVolume 0).
    /// </summary>
    private void BgmFirst(int bgm)
    {
        if (bgm == (int)Audio.BgmOriginal)
        {
            check1.color = new Color(1, 1, 1, 1);
            check2.color = new Color(1, 1, 1, 0);
            check3.color = new Color(1, 1, 1, 0);
        }
        if (bgm == (int)Audio.BgmOde)
        {
            check1.color = new Color(1, 1, 1, 0);
            check2.color = new Color(1, 1, 1, 1);
            check3.color = new Color(1, 1, 1, 0);
        }
        if (bgm == (int)Audio.BgmHw)
        {
            check1.color = new Color(1, 1, 1, 0);
            check2.color = new Color(1, 1, 1, 0);
            check3.color = new Color(1, 1, 1, 1);
        }

        if (LineManager.SoundVolume == 0)
        {
            checkONOFF.color = new Color(1, 1, 1, 1);
        }else{
            checkONOFF.color = new Color(1, 1, 1, 0);
        }
    }
}
