/*
 * Plays the footballer-acquisition sequence: the avatar runs along iTween paths and kicks a ball,
 * the screen fades and the camera closes in, and info and message panels slide in before the scene
 * waits for a tap. StartAction resets every object and starts step 1. GoNextStep, which
 * ActionTrigger and ActionPlayer call with their own object names, starts the later steps together
 * with Update, which polls the fade alpha, the info panel position and a countdown. Every
 * StartStepN acts only while enableSkip is true and step equals N-1, so out-of-order events are
 * dropped. SkipAction jumps to the final layout, and a screen tap at END_STEP calls EndAction,
 * which restores music and the menu bar and reports result 0 to the callback.
 */
using UnityEngine;
using Analytics;
using PlayerAvatar;

public class PlayerGetScene : MonoBehaviour {
	public delegate void Callback( PlayerGetScene _scene, int _result );
	
	public PlayerAvatarController playerObject;
	public GameObject ballObject;
	public GameObject playerInfoView;
	public GameObject messageView;
	public GameObject shineView;
	public GameObject maskView;
	
	public GameObject	positionIcon;
	public GameObject	countryIcon;
	public GameObject	starPos;
	public Label		labelName;
	public Label		labelYear;
	
	public GameObject cameraPos1;
	public GameObject cameraPos2;
	/// <summary>
	/// Base duration for the step 4 run and ball flight, which use half of it: 1 second.
	/// </summary>
	private float speed = 2.0f;
	
	public ScreenFadeInOut fadeScreen;
	
	public PackedSprite starPrefab;
	/// <summary>
	/// Star sprites made for the current footballer; StartAction destroys the previous set before
	/// making a new one.
	/// </summary>
	private PackedSprite [] starObject;
	
	public Camera playerCamera;
	public GameObject touchMessage;
	/// <summary>
	/// Seconds counted at END_STEP; each full second triggers MessageShine.
	/// </summary>
	private float touchTime = 0;
	
	/// <summary>
	/// Sequence position from 0 to END_STEP, raised by one per StartStepN.
	/// </summary>
	private int step;
	/// <summary>
	/// Seconds left before step 9 moves on; StartStep9 sets it to 1.5.
	/// </summary>
	private float wait;
	/// <summary>
	/// Update does nothing until StartAction sets this, and again after EndAction clears it.
	/// </summary>
	private bool isExecute = false;
	
	/// <summary>
	/// True while the sequence is still running; once StartStep10 or SkipAction clears it, every
	/// StartStepN returns without acting and SkipAction skips its body.
	/// </summary>
	private bool enableSkip = true;
	private Callback callback;
	
	public LabelButton skipButton;
	/// <summary>
	/// Rarity of the current footballer: the number of stars shown and the choice of particle sets
	/// in step 6 and SkipAction.
	/// </summary>
	private int rarityCnt = 0;
	
	public GameObject	[]particles;
	
	public LabelButton screenButton;
	
	/// <summary>
	/// Indexed by position_id minus one in StartAction.
	/// </summary>
	private static string [] POSITION_ICON_PATH = new string[] {
		"GUI/Position/uiTeamForward",
		"GUI/Position/uiTeamFieldMidfielder",
		"GUI/Position/uiTeamPositionDefense",
		"GUI/Position/GKButton"
	};
	
	/// <summary>
	/// Final step: Update pulses the message shine, and a screen tap ends the sequence.
	/// </summary>
	public static int END_STEP = 10;
	
	public void Awake()
	{
		Debug.Log( "PlayerGetScene.Awake()" );
		CameraUtility.setupCamera();
	}
	
	// Use this for initialization
	public void Start () {
		Debug.Log( "PlayerGetScene.Start()" );
		
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver( "field_ground0" );
		
		// Particle sets stay hidden until step 6 or SkipAction shows the ones for the rarity.
		if(particles!=null){
			for(int i=0;i<particles.Length;i++){
				GameStateManager.DeactivateChildren( particles[i], false );
				particles[i].SetActiveRecursively( false );
			}
		} 
		
		Debug.Log( "PlayerGetScene.Start() end" );
	}
	
	
	// Update is called once per frame
	public void Update () {
		if( isExecute == false ) {
			return;
		}
		
		// Step 6 started a fade-out; step 7 begins once the overlay alpha reaches 1.
		if( this.step == 6 ){
			if( this.fadeScreen.gameObject.renderer.material.color.a >= 1.0f ){
				StartStep7();
			}
		}
		else if( this.step == 7 ){
		}
		else if( this.step == 8 ){
			// Step 7 waits for GoNextStep instead. The info panel starts at x -700 and slides in
			// during step 8; step 9 follows once its x reaches -300.
			if( this.playerInfoView.transform.position.x >= -300 ){
				StartStep9();
			}
		}
		else if( this.step == 9 ){
			// Counts down the 1.5 seconds set by StartStep9 before the final step.
			this.wait -= Time.deltaTime;
			if( this.wait <= 0 ){
				StartStep10();
			}
		}
		else if( this.step == END_STEP ){
			this.touchTime += Time.deltaTime;
			float touchInterval = 1.0f;
			// Subtracting the interval keeps the remainder, so frames summing to 1.02 seconds
			// leave 0.02 and the shine keeps a steady one-second rhythm.
			if( this.touchTime >= touchInterval ){
				this.touchTime -= touchInterval;
				MessageShine();
			}
		}
		
	}
	
	/// <summary>
	/// Returns false, with only the running tweens stopped, when either argument is null; otherwise
	/// it sets up the avatar, icons, labels and stars from _data, hides and parks the views, and
	/// starts step 1 with the skip button live.
	/// </summary>
	public bool StartAction( CommonFootballerData _data, UniformAvatarInfomation _uniform, Callback _callback ){
		// 初期位置、各パネルの位置、アニメーション（タイミング）など設定
		
		Debug.Log( "PlayerGetScene.StartAction()" );
		
		// Stops every running tween, including any left from a previous run, before objects are
		// repositioned.
		iTween.Stop();
		
		if( _data == null
		||  _uniform == null ){
			return false;
		}
		
		playerObject.Infomation.SetInfomation( _data.person );
		playerObject.Infomation.SetInfomation( _uniform );
		
		// position_id 1 picks the first icon path and 4 the last; any value outside 1 to 4 throws
		// here.
		this.positionIcon.renderer.material.mainTexture = Resources.Load( POSITION_ICON_PATH[(int)_data.position_id-1] ) as Texture2D;
		this.countryIcon.renderer.material.mainTexture = _data.nationalityData.LoadIcon();
		this.labelName.Text = _data.name;
		this.labelYear.Text = _data.playing_year;
		
		// Stars from a previous run are destroyed, so only this footballer's rarity is shown.
		if( starObject != null ){
			for( int i = 0; i < starObject.Length; i++ ){
				GameObject.Destroy( starObject[i].gameObject );
				starObject[i] = null;
			}
			starObject = null;
		}
		float starWidth = this.starPrefab.width;
		this.rarityCnt = _data.rarity_id;
		starObject = new PackedSprite[ rarityCnt ];
		// Each star sits one prefab width to the right of the one before: with rarity 3 and width
		// w, the offsets are 0, w and 2w.
		for( int i = 0; i < rarityCnt; i++ ){
			starObject[i] = GameObject.Instantiate( this.starPrefab ) as PackedSprite;
			starObject[i].gameObject.transform.parent = this.starPos.transform;
			starObject[i].gameObject.transform.position = this.starPos.transform.position + new Vector3( starWidth*i, 0, 0 );
		}
		
		this.playerObject.Generate();
		this.playerObject.gameObject.transform.position = new Vector3( 0, 0, 0 );
		PlaneShadow.setCaster( this.playerObject.gameObject, "Underbody" );
		
		GameStateManager.DeactivateChildren( this.ballObject, false );
		this.ballObject.SetActiveRecursively( false );
		
		// The info and message panels are parked off to the left at x -700; Update's -300 check
		// measures the info panel's slide-in from here.
		this.playerInfoView.transform.position = new Vector3( -700, 0, 0 );
		GameStateManager.DeactivateChildren( this.playerInfoView, false );
		this.playerInfoView.SetActiveRecursively( false );
		
		this.messageView.transform.position = new Vector3( -700, 0, 0 );
		GameStateManager.DeactivateChildren( this.messageView, false );
		GameStateManager.DeactivateChildren( this.maskView, false );
		this.messageView.SetActiveRecursively( false );
		this.maskView.SetActiveRecursively( false );
		
		// The shine view waits above at y 640, the same place GoNextStep returns it to after each
		// shine.
		this.shineView.transform.position = new Vector3( 0, 640.0f, 0 );
		GameStateManager.DeactivateChildren( this.shineView, false );
		this.shineView.SetActiveRecursively( false );
		
		this.playerCamera.gameObject.transform.rotation = Quaternion.Euler( 0, 180, 0 );
		
		GameStateManager.DeactivateChildren( this.touchMessage, false );
		this.touchMessage.SetActiveRecursively( false );
		
		// The screen button plays no click sound until the final step turns it back on.
		this.screenButton.isPlaySeClick = false;
		
		this.isExecute = true;
		this.callback = _callback;
		
		this.step = 0;
		this.wait = 0;
		
		Sound.PlayBgmOnce( "10_gatya" );
		
		// Every StartStepN does nothing while this is false, and the last run left it false, with
		// the skip button and the particle sets it showed.
		this.enableSkip = true;
		this.skipButton.controlIsEnabled = true;
		GameStateManager.DeactivateChildren( this.skipButton.gameObject, true );
		this.skipButton.gameObject.SetActiveRecursively( true );
		if(particles!=null){
			for(int i=0;i<particles.Length;i++){
				GameStateManager.DeactivateChildren( particles[i], false );
				particles[i].SetActiveRecursively( false );
			}
		}
		this.fadeScreen.FadeIn();
		
		// 画面下のメニューバーを止める SetVisible( false )
		ScreenCover.GetInstance().SetVisible( false );
		
		StartStep1();
		
		Debug.Log( "PlayerGetScene.StartAction() end" );
		
		return true;
	}
	
	/// <summary>
	/// Stops Update by clearing isExecute, restores the default music and the menu bar, then calls
	/// the callback with result 0, the only result this class reports.
	/// </summary>
	public void EndAction(){
		Debug.Log( "EndAction" );
		
		Debug.Log( "terminate()" );
		PlaneShadow.terminate();
		
		this.isExecute = false;
		Debug.Log( "PlayBgm()" );
		Sound.PlayBgm( GameStateManager.DEFAULT_BGM_PLAY );
		
		// 画面下のメニューバーを止める SetVisible( true )
		ScreenCover.GetInstance().SetVisible( true );
		
		if( this.callback != null ){
			Debug.Log( "callback()" );
			this.callback( this, 0 );
		}
		Debug.Log( "end()" );
	}
	
	private bool StartStep1(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 0 ){
			Debug.Log( "StartStep1" );
			this.playerObject.PlayAnimation( AnimationId.F_Fullspeed, PlayMode.StopSameLayer );
			
			this.playerCamera.gameObject.transform.rotation = Quaternion.Euler( 0, 180, 0 );
			this.playerCamera.gameObject.transform.parent = this.cameraPos1.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos1.transform.position;
			
			// ActionTrigger objects named Trigger1 to Trigger5 advance steps 2 to 6 through
			// GoNextStep when something enters them.
			iTween.MoveTo( this.playerObject.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "PPath1" ), "time", 1.6f, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false ) );
			
			this.step = 1;
			return true;
		}
		
		return true;
	}
	private bool StartStep2(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 1 ){
			Debug.Log( "StartStep2" );
			this.playerCamera.gameObject.transform.parent = this.cameraPos2.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos2.transform.position;
			
			iTween.MoveTo( this.playerObject.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "PPath2" ), "time", 1.6f, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false ) );
			
			this.step++;
			return true;
		}
		
		return false;
	}
	private bool StartStep3(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 2 ){
			Debug.Log( "StartStep3" );
			this.playerCamera.gameObject.transform.parent = this.cameraPos1.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos1.transform.position;
			
			iTween.MoveTo( this.playerObject.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "PPath3" ), "time", 1.6f, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false ) );
			
			this.step++;
			return true;
		}
		
		return false;
	}
	private bool StartStep4(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 3 ){
			Debug.Log( "StartStep4" );
			// The camera is detached from the anchors and placed at cameraPos1's position; the run
			// and the ball flight along BPath1 both take speed / 2, which is 1 second.
			this.playerCamera.gameObject.transform.parent = this.gameObject.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos1.transform.position;
			
			iTween.MoveTo( this.playerObject.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "PPath4" ), "time", this.speed / 2, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false ) );
			
			GameStateManager.DeactivateChildren( this.ballObject, true );
			this.ballObject.SetActiveRecursively(true);
			iTween.MoveTo( this.ballObject.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "BPath1" ), "time", this.speed / 2, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false ) );
			
			this.step++;
			return true;
		}
		return false;
	}
	private bool StartStep5(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 4 ){
			Debug.Log( "StartStep5" );
			
			// A time of 0 places the camera on CPath4 at once, and it is then turned to face 270
			// degrees.
			iTween.MoveTo( this.playerCamera.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "CPath4" ), "time", 0, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false ) );
			this.playerCamera.gameObject.transform.rotation = Quaternion.Euler( 0, 270, 0 );
			
			this.playerObject.CrossFadeAnimation( AnimationId.F_VolleyshotRight, 0.3f, PlayMode.StopSameLayer );
			
			this.step++;
			return true;
		}
		return false;
	}
	private bool StartStep6(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 5 ){
			Debug.Log( "StartStep6" );
			this.fadeScreen.FadeOut();
			this.step++;
		
			// Particle choice by rarity: below 3 shows none, 3 to 5 shows sets 1 and 2, and 6 and
			// up shows sets 0 and 2, so rarity 3 or more needs at least three entries.
			if( this.rarityCnt < 3 ){
			}
			else if( this.rarityCnt < 6 ){
				GameStateManager.DeactivateChildren( this.particles[1], true );
				GameStateManager.DeactivateChildren( this.particles[2], true );
				this.particles[1].SetActiveRecursively( true );
				this.particles[2].SetActiveRecursively( true );
			}
			else{
				GameStateManager.DeactivateChildren( this.particles[0], true );
				GameStateManager.DeactivateChildren( this.particles[2], true );
				this.particles[0].SetActiveRecursively( true );
				this.particles[2].SetActiveRecursively( true );
			}
			return true;
		}
		return false;
	}
	private bool StartStep7(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 6 ){
			Debug.Log( "StartStep7" );
			
			// The camera tweens along CPath6, looking at a point 1.5 above the avatar, while the
			// fade-in reveals it; iTween sends OnComplete to the camera at the end, and an
			// ActionPlayer on it named Main Camera turns that into step 8.
			iTween.MoveTo( this.playerCamera.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "CPath6" ), "time", 1.4f, "looktarget", this.playerObject.gameObject.transform.position + new Vector3( 0, 1.5f, 0 ), "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false, "oncomplete", "OnComplete" ) );
			this.playerObject.PlayAnimation( AnimationId.C_Select, PlayMode.StopSameLayer );
			GameStateManager.DeactivateChildren( this.ballObject, false );
			this.ballObject.SetActiveRecursively( false );
			
			this.fadeScreen.FadeIn();
			
			this.step++;
			return true;
		}
		return false;
	}
	private bool StartStep8(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 7 ){
			Debug.Log( "StartStep8" );
			
			iTween.MoveTo( this.playerInfoView, iTween.Hash( "path", iTweenPath.GetPath( "WPath1" ), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false ) );
			GameStateManager.DeactivateChildren( this.playerInfoView, true );
			this.playerInfoView.SetActiveRecursively( true );
			
			this.step++;
			return true;
		}
		
		return false;
	}
	private bool StartStep9(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 8 ){
			Debug.Log( "StartStep9" );
			
			iTween.MoveTo( this.messageView, iTween.Hash( "path", iTweenPath.GetPath( "MPath1" ), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false ) );
			GameStateManager.DeactivateChildren( this.messageView, true );
			GameStateManager.DeactivateChildren( this.maskView, false );
			this.messageView.SetActiveRecursively( true );
			this.maskView.SetActiveRecursively( false );
			this.wait = 1.5f;
			
			this.step++;
			return true;
		}
		
		return false;
	}
	private bool StartStep10(){
		if( this.enableSkip == false ){
			return true;
		}
		
		if( this.step == 9 ){
			Debug.Log( "StartStep10" );
			// Clears enableSkip so no later step or skip can run; the skip button is hidden, the
			// touch message shown, and touchTime restarted so the first shine comes one second
			// later.
			this.enableSkip = false;
			
			this.skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren( this.skipButton.gameObject, false );
			this.skipButton.gameObject.SetActiveRecursively( false );
			
			this.step = PlayerGetScene.END_STEP;
			this.screenButton.isPlaySeClick = true;
			
			GameStateManager.DeactivateChildren( this.touchMessage, true );
			this.touchMessage.SetActiveRecursively( true );
			this.touchTime = 0;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Shows the mask and sweeps the shine along SPath1 in 0.1 seconds; its OnComplete goes to
	/// shineView, and if that carries an ActionPlayer named GetMessageShine, GoNextStep parks and
	/// hides it again.
	/// </summary>
	public void MessageShine(){
		
		if( this.maskView != null ){
			GameStateManager.DeactivateChildren( this.maskView, true );
			this.maskView.SetActiveRecursively( true );
		}
		if( this.shineView != null ){
			GameStateManager.DeactivateChildren( this.shineView, true );
			this.shineView.SetActiveRecursively( true );
			
			iTween.MoveTo( this.shineView, iTween.Hash( "path", iTweenPath.GetPath( "SPath1" ), "time", 0.1f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false, "oncomplete", "OnComplete" ) );
		}
	}
	
	/// <summary>
	/// Maps a sender's object name to the step it starts and always returns false; unknown names
	/// are ignored, and each step's own guard drops a trigger hit out of order, such as Trigger3
	/// while step is 1.
	/// </summary>
	public bool GoNextStep( string _name ){
		switch( _name ){
		case "Trigger1":
			StartStep2();
			break;
		case "Trigger2":
			StartStep3();
			break;
		case "Trigger3":
			StartStep4();
			break;
		case "Trigger4":
			StartStep5();
			break;
		case "Trigger5":
			StartStep6();
			break;
			
		case "Main Camera":
			StartStep8();
			break;
		
		case "GetMessageShine":
			if( this.shineView != null ){
				this.shineView.transform.position = new Vector3( 0, 640, 0 );
				GameStateManager.DeactivateChildren( this.shineView, false );
				this.shineView.SetActiveRecursively( false );
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// The tutorial analytics event is logged on any tap during the first-login gacha result, but
	/// the sequence only ends at END_STEP.
	/// </summary>
	public void OnClickScreenButton()
	{
		var tutorial = GameStateManager.UserData.Value.tutorial;
		if (tutorial == TutorialState.GACHAPON_PLAY_RESULT)
		{
			Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_TOUCH_SCREEN);
		}
		
		if( step == PlayerGetScene.END_STEP ){
			EndAction();
		}
	}
	
	/// <summary>
	/// Snaps everything to the final layout with zero-time tweens, shows the particles for the
	/// rarity and clears the fade overlay; enableSkip is cleared even when the body is skipped, so
	/// a repeat call does nothing.
	/// </summary>
	private void SkipAction(){
		if( this.enableSkip == true ){
			var tutorial = GameStateManager.UserData.Value.tutorial;
			if (tutorial == TutorialState.GACHAPON_PLAY_RESULT)
			{
				Flurry.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_SKIP);
			}
			
			Debug.Log( "SkipAction" );
			
			this.skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren( this.skipButton.gameObject, false );
			this.skipButton.gameObject.SetActiveRecursively( false );
			
			// Stopping all tweens first keeps unfinished step moves from running on after the
			// placements below.
			iTween.Stop();
			if( this.playerObject != null ){
				iTween.MoveTo( this.playerObject.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "PPath5" ), "time", 0, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false ) );
				this.playerObject.PlayAnimation( AnimationId.C_Select, PlayMode.StopSameLayer );
			}
			if( this.playerCamera != null ){
				this.playerCamera.gameObject.transform.parent = this.gameObject.transform;
				iTween.MoveTo( this.playerCamera.gameObject, iTween.Hash( "path", iTweenPath.GetPath( "CPath7" ), "time", 0, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false ) );
				this.playerCamera.gameObject.transform.rotation = Quaternion.Euler( new Vector3( 0, 275.5f, 0 ) );
			}
			if( this.ballObject != null ){
				GameStateManager.DeactivateChildren( this.ballObject, false );
				this.ballObject.SetActiveRecursively( false );
			}
			if( this.playerInfoView != null ){
				iTween.MoveTo( this.playerInfoView, iTween.Hash( "path", iTweenPath.GetPath( "WPath2" ), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false ) );
				GameStateManager.DeactivateChildren( this.playerInfoView, true );
				this.playerInfoView.SetActiveRecursively( true );
			}
			
			// Setting step to 9 lets StartStep10's guard pass; enableSkip is still true here, so
			// it hides the skip button, shows the touch message and resets touchTime.
			this.step = 9;
			StartStep10();
			//step end
			
			this.step = PlayerGetScene.END_STEP;
			this.screenButton.isPlaySeClick = true;
			
			if( this.messageView != null ){
				iTween.MoveTo( this.messageView, iTween.Hash( "path", iTweenPath.GetPath( "MPath2" ), "time", 0f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false ) );
				GameStateManager.DeactivateChildren( this.messageView, true );
				this.messageView.SetActiveRecursively( true );
			}
			
			if( messageView != null ){
				GameStateManager.DeactivateChildren( this.messageView, true );
				this.messageView.SetActiveRecursively( true );
			}
			
			touchTime = 0;
			
			if( this.fadeScreen != null ){
				// Fades the overlay colour to fully transparent in zero time, covering a skip made
				// mid-fade.
				iTween.ColorTo( this.fadeScreen.gameObject, new Color(0, 0, 0, 0), 0 );
			}
			
			if( this.rarityCnt < 3 ){
			}
			else if( this.rarityCnt < 6 ){
				GameStateManager.DeactivateChildren( this.particles[1], true );
				GameStateManager.DeactivateChildren( this.particles[2], true );
				this.particles[1].SetActiveRecursively( true );
				this.particles[2].SetActiveRecursively( true );
			}
			else{
				GameStateManager.DeactivateChildren( this.particles[0], true );
				GameStateManager.DeactivateChildren( this.particles[2], true );
				this.particles[0].SetActiveRecursively( true );
				this.particles[2].SetActiveRecursively( true );
			}
		}
		this.enableSkip = false;
	}
}
