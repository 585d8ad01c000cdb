/*
 * Runs the in-game overlay panels with Unity's immediate-mode GUI: a job briefing, a job result
 * table, a coin shop, a pause and settings screen, and a sit-in-car prompt. Messenger events
 * registered in OnEnable drive the panels. A job code opens the briefing and freezes time, a
 * result event opens the result table and pays coins, and video-ready and video-watched events
 * control and pay rewarded ads. Each OnGUI call draws at most one panel, chosen from boolean
 * flags, plus the sit-in-car button; buttons move between panels by flipping those flags, and
 * backMes records where the shop returns to. The coin balance (key "Many") and the settings live
 * in ObscuredPrefs; settings are loaded and applied at Start and saved and applied again when the
 * pause panel is left.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;

namespace SmartLocalization
{
	/// <summary>
	/// Unity calls OnEnable, Start, Update and OnGUI on this component; every other method runs
	/// from a Messenger event or from a button press inside OnGUI.
	/// </summary>
	public class MesManager : MonoBehaviour {

		private List<SmartCultureInfo> availableLanguages;

		/// <summary>
		/// Assigned first in GetSettings and reassigned on language changes. Every localized text
		/// lookup in the panels reads it, so they rely on Start having run.
		/// </summary>
		private LanguageManager langManager;
		//Messenger CodeJobs
		private int codeJob = 0;

		/// <summary>
		/// Panel flags read by OnGUI in the order begin, result, free, buy, pause. When several are
		/// true, only the first of them is drawn.
		/// </summary>
		private bool beginGUI=false;
		private bool resultGUI=false;
		private bool freeMany=false;
		private bool buyMany=false;

		/// <summary>
		/// Localized job title and description, filled by JobsManager and drawn by BeginGUI.
		/// </summary>
		private string nameJob=string.Empty, aboutJob=string.Empty;

		/// <summary>
		/// Styles assigned in the inspector. Many of them get their font sizes multiplied once at
		/// Start by SetFontSize.
		/// </summary>
		public GUIStyle stlPlaneBlack;
		public GUIStyle stlPlaneBlackLight;
		public GUIStyle stlNameJob;
		public GUIStyle stlWin;
		public GUIStyle stlAboutJob;
		public GUIStyle stlFonBlack;
		public GUIStyle stlButtonBack;
		public GUIStyle stlButtonStart;
		public GUIStyle stlButtonX2;
		public GUIStyle stlRewardUnder;
		public GUIStyle stlBuyMany;
		public GUIStyle stlBackBuyMany;
		public GUIStyle stlMany;
		public GUIStyle stlResult;
		public GUIStyle stlResultAll;
		public GUIStyle stlResultLight;
		public GUIStyle stlResultAllLight;
		public GUIStyle stlLightFon;
		
		public GUIStyle strBuyManyPlane1;
		public GUIStyle strBuyManyImg;
		public GUIStyle strNowPrice;
		public GUIStyle strSalePrice;
		public GUIStyle stlBuyPrice;
		public GUIStyle stlEmpty;
		public GUIStyle stlRuletkaMany;
		public GUIStyle stlManyLight;
		public GUIStyle stlManyNoLight;
		public GUIStyle stlButtonSeeAds;
		public GUIStyle stlFreeManyAbout;
		public GUIStyle stlFreeManyLogo;
		public GUIStyle stlSettingName;
		public GUIStyle stlNameSettings;
		public GUIStyle stlValueSettings;
		public GUIStyle stlOn;
		public GUIStyle stlOff;

		/// <summary>
		/// Result-panel texts set by ResultManager: the headline, the loss reason and the caption
		/// of the video button.
		/// </summary>
		private string strWin=string.Empty,strLose=string.Empty,strFree=string.Empty;

		/// <summary>
		/// Reward and time bonus for the current job, shown in the briefing and result panels. A
		/// watched video on a win doubles both.
		/// </summary>
		private ObscuredInt reward=0;
		private ObscuredInt bonus=0;
		/// <summary>
		/// In-memory coin balance shown in every panel's top bar. Start replaces the initial value
		/// with the stored "Many" value through GetMany, and SetMany keeps the two in step.
		/// </summary>
		ObscuredInt many=12345;
		bool win;

		/// <summary>
		/// Font scale factor picked from Screen.width; ScaleFontSize overwrites it each time it
		/// runs.
		/// </summary>
		float coofSizeFont=1f;

		/// <summary>
		/// Base job rewards in coins. JobsManager shows the one for the chosen job, but
		/// ResultManager pays RaceReward on every win.
		/// </summary>
		int RaceReward=3000;
		int DeveleryReward=3000;
		int InstReward=3000;
		int TaxiReward=3000;

		bool UnityAdsReady;
		bool ChartBoostReady;
		bool AdmobAdsReady;
		/// <summary>
		/// Coin-shop tab: true shows the paid packs, false shows the free-coins (video) tab.
		/// </summary>
		bool paidCoins=true;
		/// <summary>
		/// Set when a job ends with loseMes 2. It hides the result table, the video button and the
		/// restart button until Continue clears it.
		/// </summary>
		bool killMan=false;

		/// <summary>
		/// Panel that the shop's back button returns to: 1 briefing, 3 pause, 4 result with pause
		/// cleared. The shop-opening buttons set it.
		/// </summary>
		int backMes=1;

		/// <summary>
		/// Set by ShowPause on any guipause message; GUIPause clears it when the player leaves.
		/// </summary>
		bool pauseGUI=false;
		bool sound=true, music=true;


		/// <summary>
		/// Current language code, stored under "lang" and cycled through nameLang by the pause
		/// panel.
		/// </summary>
		string lang="en";
		/// <summary>
		/// Control scheme 1 to 3. It is saved as 1-based but broadcast as 0-based.
		/// </summary>
		int typeControl=1;
		/// <summary>
		/// Quality choice 1 to 3. SetSettings maps it to a Unity quality level.
		/// </summary>
		int quality=2;
		/// <summary>
		/// Languages the pause panel cycles through, indexed by counLang minus one.
		/// </summary>
		string[] nameLang=new string[]{"en","ru"};
		string qualityName=string.Empty;
		string controlName=string.Empty;
		/// <summary>
		/// 1-based position in nameLang of the language last picked in the pause panel.
		/// </summary>
		int counLang=1;
		/// <summary>
		/// Set by the videoReady event and cleared as soon as a video is requested, so each
		/// readiness signal allows one request.
		/// </summary>
		bool canShowVideo;
		
		bool shadows=false, bloom=false;

		/// <summary>
		/// Each of these points at stlOn or stlOff and mirrors its boolean, so a toggle button
		/// shows its state.
		/// </summary>
		GUIStyle stlBloom, stlShadows, stlSound,stlMusic;
		public GUIStyle stlSitInCar;
	
		/// <summary>
		/// Set together with CarSit by the "sitInCar?" event. While true and the game is not
		/// paused, OnGUI shows the sit-in-car button.
		/// </summary>
		bool GUISitInCar=false;
		GameObject CarSit;
		
		public GUIStyle stlButtonMenu;

		/// <summary>
		/// Interstitial timer, counted in seconds of scaled time while showIntNow is true.
		/// </summary>
		float timeInt=0;
		bool showIntNow=false;
		
		/// <summary>
		/// Time.deltaTime is scaled, so the timer stops while Time.timeScale is 0, as it is in the
		/// briefing panel.
		/// </summary>
		void Update () {
			if (showIntNow) {
				timeInt+=Time.deltaTime;
				// After 400 scaled seconds an interstitial is requested and the timer restarts
				// from zero.
				if (timeInt>=400) {
					Messenger<string>.Broadcast("adsAction","show int");
					timeInt=0;
					showIntNow=true;
				}
			}

		}
		
		/// <summary>
		/// Every setting is read, or written with its default if missing (sound on, music on, "en",
		/// quality 2, bloom off, shadows off, control 1). The settings are then applied to the
		/// scene: toggle styles, localized names, shadows on every light tagged "dl", bloom
		/// components, and audio mute. The Unity quality level is not changed here; only
		/// SetSettings sets it.
		/// </summary>
		void GetSettings()
		{
			if (!ObscuredPrefs.HasKey("sound")) {
				ObscuredPrefs.SetBool ("sound", true);
				sound=true;
			}else{
				sound=ObscuredPrefs.GetBool("sound");
			}
			if (!ObscuredPrefs.HasKey("music")) {
				ObscuredPrefs.SetBool ("music",true);
				music=true;
			}else{
				music=ObscuredPrefs.GetBool("music");
			}
			if (!ObscuredPrefs.HasKey("lang")) {
				ObscuredPrefs.SetString("lang","en");
				lang="en";
				
			}else{
				lang=ObscuredPrefs.GetString("lang");
			}
			// The language manager is taken and switched here, before the quality and control name
			// lookups below, so those names come out in the stored language.
			langManager = LanguageManager.Instance;
			langManager.ChangeLanguage(lang);
			if (!ObscuredPrefs.HasKey("quality")) {
				ObscuredPrefs.SetInt("quality",2);
				quality=2;
			}else{
				quality=ObscuredPrefs.GetInt("quality");
			}
			if (!ObscuredPrefs.HasKey("bloom")) {
				ObscuredPrefs.SetBool("bloom",false);
				bloom=false;
			}else{
				bloom=ObscuredPrefs.GetBool("bloom");
			}
			if (!ObscuredPrefs.HasKey("shadows")) {
				ObscuredPrefs.SetBool("shadows",false);
				shadows=false;
			}else{
				shadows=ObscuredPrefs.GetBool("shadows");
			}
			if (!ObscuredPrefs.HasKey("typeControl")) {
				ObscuredPrefs.SetInt("typeControl",1);
				typeControl=1;
			}else{
				typeControl=ObscuredPrefs.GetInt("typeControl");
			}
			// One save covers any defaults written above.
			ObscuredPrefs.Save ();
			if (music) {
				stlMusic=stlOn;
			}else{
				stlMusic=stlOff;
			}
			if (sound) {
				stlSound=stlOn;
			}else{
				stlSound=stlOff;
			}
			if (shadows) {
				stlShadows=stlOn;
			}else{
				stlShadows=stlOff;
			}
			if (bloom) {
				stlBloom=stlOn;
			}else{
				stlBloom=stlOff;
			}
			// A quality value outside 1 to 3 matches no case and leaves qualityName unchanged.
			switch (quality) {
			case 1:
				qualityName=langManager.GetTextValue("setQLow");
				break;
			case 2:
				qualityName=langManager.GetTextValue("setQNorm");
				break;
			case 3:
				qualityName=langManager.GetTextValue("setQHight");
				break;
			}
			switch (typeControl) {
			case 1:
				controlName=langManager.GetTextValue("setArrow");
				break;
			case 2:
				controlName=langManager.GetTextValue("setAks");
				break;
			case 3:
				controlName=langManager.GetTextValue("setWheel");
				break;
			}
			// Every object with this tag is expected to carry a Light component.
			GameObject[] dlG=GameObject.FindGameObjectsWithTag ("dl");
			foreach (GameObject t in dlG) {
				if(shadows){
					t.GetComponent<Light>().shadows=LightShadows.Hard;
				}else{
					t.GetComponent<Light>().shadows=LightShadows.None;
				}
			}
			BloomOptimized[] bloomOp = GameObject.FindObjectsOfType<BloomOptimized>();
			foreach (BloomOptimized t in bloomOp) {
				if(bloom){
					t.enabled=true;
				}else{
					t.enabled=false;
				}
			}
			// Only the sound flag mutes audio sources; music is stored but not applied to any
			// audio source in this method.
			AudioSource[] audioSources = GameObject.FindObjectsOfType<AudioSource>();
			foreach (AudioSource t in audioSources) {
				if(sound){
					t.mute=false;
				}else{
					t.mute=true;
				}
			}
		}
		/// <summary>
		/// Writes the pause-panel choices to ObscuredPrefs and applies them. typeControl is left
		/// out because its button saves it at once.
		/// </summary>
		void SetSettings()
		{
				ObscuredPrefs.SetBool ("sound", sound);
				ObscuredPrefs.SetBool ("shadows", shadows);
				ObscuredPrefs.SetBool ("bloom", bloom);
				ObscuredPrefs.SetInt ("quality", quality);
				ObscuredPrefs.SetBool ("music", music);
			ObscuredPrefs.SetString ("lang", lang);
			ObscuredPrefs.Save ();
			// Maps the 1 to 3 choice to Unity quality indices: 1 gives 0, 2 gives 2, 3 gives 5,
			// and any other value falls back to 1.
			int level=1;
			if(quality==1){
				level=0;
			}else if(quality==2){
				level=2;
			}else if(quality==3){
				level=5;
			}

			// The false argument asks Unity not to apply expensive changes, such as anti-aliasing,
			// at this point.
			QualitySettings.SetQualityLevel(level,false);
			// Only the first object tagged "dl" is updated here, and one must exist with a Light
			// component, or this line throws.
			Light dlG=GameObject.FindGameObjectWithTag ("dl").GetComponent<Light>();
			if(shadows){
				dlG.shadows=LightShadows.Hard;
			}else{
				dlG.shadows=LightShadows.None;
			}
			BloomOptimized[] bloomOp = GameObject.FindObjectsOfType<BloomOptimized>();
			foreach (BloomOptimized t in bloomOp) {
				if(bloom){
					t.enabled=true;
				}else{
					t.enabled=false;
				}
			}
			AudioSource[] audioSources = GameObject.FindObjectsOfType<AudioSource>();
			foreach (AudioSource t in audioSources) {
				if(sound){
					t.mute=false;
				}else{
					t.mute=true;
				}
			}
			ObscuredPrefs.Save ();
		}
		/// <summary>
		/// Handler for "videoReady". It also decides whether the shop shows its free-coins tab and
		/// sixth tile.
		/// </summary>
		void ReadyVideo(bool ready)
		{
			canShowVideo=ready;
		}
		/// <summary>
		/// Handler for "ididSowVideo", which arrives after a rewarded video finishes. It pays coins
		/// through SetMany and then reloads the displayed balance.
		/// </summary>
		void IShowedVideo()
		{
			// Clearing win in the branch below sends any later video on the same result panel to
			// the flat 2000 branch.
			if (win && resultGUI) {
				// On a win ResultManager has already paid reward+bonus, so the result panel's video
				// pays the same sum a second time, once. Doubling afterwards makes the result table
				// show the total. Example: reward 3000 and bonus 450 pay 3450 twice, and the table
				// then shows +6000, +900 and +6900.
				SetMany(reward+bonus);
				reward*=2;
				bonus*=2;
				win=false;
			}else{
				// On a loss, or from the coin shop's free tab, the video pays a flat 2000 and the
				// table shows it as the reward.
				SetMany(2000);
				reward=2000;
			}
			// SetMany already updated many; this reads the stored value back so the top bar
			// matches ObscuredPrefs.
			GetMany();
		}
		/// <summary>
		/// Every handler registered here has a matching removal in OnDisable with the same event
		/// name and signature, so a disabled object gets no messages.
		/// </summary>
		void OnEnable()
		{
			Messenger<int>.AddListener("beginJob",JobsManager);
			Messenger<float,bool,int>.AddListener("resultJob",ResultManager);
			Messenger<bool>.AddListener("guipause",ShowPause);
			Messenger<bool>.AddListener("videoReady",ReadyVideo);
			Messenger.AddListener("ididSowVideo",IShowedVideo);
			Messenger<bool>.AddListener("mute",SetMute);
			Messenger.AddListener("reloadMany",GetMany);
			Messenger<GameObject,bool>.AddListener("sitInCar?",showSitInCar);
			Messenger.AddListener("choseLang",ChoseLang);
		}
		/// <summary>
		/// The removals must match OnEnable exactly; a pair left registered would keep calling into
		/// this component after it is disabled.
		/// </summary>
		void OnDisable()
		{
			Messenger<int>.RemoveListener("beginJob",JobsManager);
			Messenger<float,bool,int>.RemoveListener("resultJob",ResultManager);
			Messenger<bool>.RemoveListener("guipause",ShowPause);
			Messenger<bool>.RemoveListener("videoReady",ReadyVideo);
			Messenger.RemoveListener("ididSowVideo",IShowedVideo);
			Messenger<bool>.RemoveListener("mute",SetMute);
			Messenger.RemoveListener("reloadMany",GetMany);
			Messenger<GameObject,bool>.RemoveListener("sitInCar?",showSitInCar);
			Messenger.RemoveListener("choseLang",ChoseLang);
		}
		/// <summary>
		/// Reloads the stored language, writing "en" if it is missing, and switches the manager to
		/// it. GUIPause broadcasts "choseLang" after saving, so other listeners can pick up the
		/// change.
		/// </summary>
		void ChoseLang()
		{
			if (!ObscuredPrefs.HasKey("lang")) {
				ObscuredPrefs.SetString("lang","en");
				lang="en";
				
			}else{
				lang=ObscuredPrefs.GetString("lang");
			}
			langManager = LanguageManager.Instance;
			langManager.ChangeLanguage(lang);
		}
		/// <summary>
		/// Stores the car that the sit-in-car button will send on, and whether the button shows.
		/// </summary>
		void showSitInCar(GameObject carSit,bool showSitIncarGUI)
		{
			GUISitInCar=showSitIncarGUI;
			CarSit=carSit;
		}
		/// <summary>
		/// Has an effect only while sound is on, so it never unmutes sources that the sound setting
		/// turned off. With i true every current source is muted, with i false every one is
		/// unmuted.
		/// </summary>
		void SetMute(bool i)
		{
			if(sound){
				AudioSource[] audioSources = GameObject.FindObjectsOfType<AudioSource>();
				foreach (AudioSource item in audioSources) {
					item.mute=i;
				}
			}
		}
		/// <summary>
		/// The bool argument is not read: every guipause message opens the pause panel. The control
		/// name is refreshed first because the control button saves typeControl straight to prefs.
		/// </summary>
		void ShowPause(bool showPause)
		{
			if (!ObscuredPrefs.HasKey("typeControl")) {
				ObscuredPrefs.SetInt("typeControl",1);
				typeControl=1;
			}else{
				typeControl=ObscuredPrefs.GetInt("typeControl");
			}
			switch (typeControl) {
			case 1:
				controlName=langManager.GetTextValue("setArrow");
				break;
			case 2:
				controlName=langManager.GetTextValue("setAks");
				break;
			case 3:
				controlName=langManager.GetTextValue("setWheel");
				break;
			}
			pauseGUI=true;
		}
		/// <summary>
		/// Handler for "resultJob". promotion is the time bonus, success tells a win from a loss,
		/// and loseMes picks the loss reason (1 time, 2 the kill case). On a win the coins are paid
		/// here, at once.
		/// </summary>
		void ResultManager(float promotion,bool success,int loseMes)
		{
			// In the kill case (loseMes 2) no interstitial is requested.
			if (loseMes!=2) {
				Messenger<string>.Broadcast("adsAction","show int");
			}
			Messenger<string>.Broadcast("adsAction","can show video");
			// The float is truncated toward zero: a promotion of 450.7 gives a bonus of 450.
			bonus=(int)promotion;
			resultGUI=true;
			win=success;
			if(win){
				strWin=langManager.GetTextValue("jobWin");
				strLose=string.Empty;
				strFree=langManager.GetTextValue("btnX2Reward");
				// With RaceReward 3000 and bonus 450, SetMany adds 3450 to the stored balance
				// right away.
				reward=RaceReward;
				SetMany (reward+bonus);
			}else{
				strWin=langManager.GetTextValue("jobLose");
				if(loseMes==1){
					strLose=langManager.GetTextValue("jobLoseTime");
				}else if(loseMes==2){
					strLose=langManager.GetTextValue("jobKillMan");
					killMan=true;
				}
				strFree=langManager.GetTextValue("jobGet")+" 2000";
				// A loss pays nothing here. A video watched from this panel pays the flat 2000
				// through IShowedVideo.
				reward=0;
			}
		}
		/// <summary>
		/// SetFontSize must run once only, because it multiplies the current font sizes.
		/// GetSettings assigns langManager, which the panels need for their text.
		/// </summary>
		void Start()
		{
			SetFontSize();
			GetMany();
			GetSettings();
		}
		/// <summary>
		/// Creates the "Many" key with 0 the first time, so SetMany and the panels always find a
		/// stored balance.
		/// </summary>
		void GetMany()
		{
			if (!ObscuredPrefs.HasKey ("Many")) {
				ObscuredPrefs.SetInt("Many",0);
				ObscuredPrefs.Save();
				many=0;
			}else{
				many=ObscuredPrefs.GetInt("Many");
			}
		}
		/// <summary>
		/// The amount is added to the stored value, not to the in-memory one, so changes made
		/// elsewhere to "Many" are kept. Example: a stored 5000 plus 3450 saves and shows 8550.
		/// With no key yet, the amount itself becomes the balance.
		/// </summary>
		void SetMany(ObscuredInt countMany)
		{
			if (!ObscuredPrefs.HasKey ("Many")) {
				ObscuredPrefs.SetInt("Many",countMany);
				ObscuredPrefs.Save();
				many=countMany;
			}else{
				many=ObscuredPrefs.GetInt("Many");
				many=many+countMany;
				ObscuredPrefs.SetInt("Many",many);
				ObscuredPrefs.Save();
			}
		}
		/// <summary>
		/// Picks the factor from the screen width, then scales each listed style. Example: a width
		/// of 900 falls in the "up to 960" band, so a font size of 20 becomes 36.
		/// </summary>
		void SetFontSize()
		{
			// ändra GUI skaling beroende på upplösning
			int width = Screen.width;
			if (width <= 480) {coofSizeFont = 1; }
			else 
				if (width <=   800) {coofSizeFont = 1.4f; }
			else 
				if (width <=  854) {coofSizeFont = 1.4f; }
			else 
				if (width <=  960) {coofSizeFont = 1.8f; }
			else 
				if (width <= 1024) {coofSizeFont = 2; }
			else 
				if (width <= 1136) {coofSizeFont = 2; }
			else 
				if (width <= 1280) {coofSizeFont = 2.2f; }
			else 
				if (width <= 1920) {coofSizeFont = 2.6f; }
			else 
				if (width <= 2560) {coofSizeFont = 3; }
			else 
				if (width <= 100000) {coofSizeFont = 3.6f; }
			
			// The multiply works on the current size, so a second call would scale these styles
			// again; the cast to int truncates, so 15 × 1.4 = 21 and 13 × 1.4 = 18.2 gives 18.
			stlAboutJob.fontSize=(int)(stlAboutJob.fontSize*coofSizeFont);
			stlButtonStart.fontSize=(int)(stlButtonStart.fontSize*coofSizeFont);
			stlButtonBack.fontSize=(int)(stlButtonBack.fontSize*coofSizeFont);
			stlButtonX2.fontSize=(int)(stlButtonX2.fontSize*coofSizeFont);
			stlBuyMany.fontSize=(int)(stlBuyMany.fontSize*coofSizeFont);
			stlMany.fontSize=(int)(stlMany.fontSize*coofSizeFont);
			stlNameJob.fontSize=(int)(stlNameJob.fontSize*coofSizeFont);
			stlResult.fontSize=(int)(stlResult.fontSize*coofSizeFont);
			stlResultAll.fontSize=(int)(stlResultAll.fontSize*coofSizeFont);
			stlResultAllLight.fontSize=(int)(stlResultAllLight.fontSize*coofSizeFont);
			stlResultLight.fontSize=(int)(stlResultLight.fontSize*coofSizeFont);
			stlRewardUnder.fontSize=(int)(stlRewardUnder.fontSize*coofSizeFont);
			stlWin.fontSize=(int)(stlWin.fontSize*coofSizeFont);

			ScaleFontSize(stlLightFon);
			ScaleFontSize(strBuyManyPlane1);
			ScaleFontSize(strBuyManyImg);
			ScaleFontSize(strNowPrice);
			ScaleFontSize(strSalePrice);
			ScaleFontSize(stlBuyPrice);
			ScaleFontSize(stlEmpty);
			ScaleFontSize(stlRuletkaMany);
			ScaleFontSize(stlManyLight);
			ScaleFontSize(stlManyNoLight);
			ScaleFontSize(stlButtonSeeAds);
			ScaleFontSize(stlFreeManyAbout);
			ScaleFontSize(stlFreeManyLogo);
			ScaleFontSize(stlSettingName);
			ScaleFontSize(stlNameSettings);
			ScaleFontSize(stlValueSettings);
			ScaleFontSize(stlSitInCar);
			ScaleFontSize(stlButtonMenu);
		}
		/// <summary>
		/// Recomputes coofSizeFont from Screen.width each call, with the same bands as SetFontSize,
		/// then scales one style. The same run-once rule applies to each style passed in.
		/// </summary>
		void ScaleFontSize(GUIStyle stl)
		{
			int width = Screen.width;
			if (width <= 480) {coofSizeFont = 1; }
			else 
				if (width <=   800) {coofSizeFont = 1.4f; }
			else 
				if (width <=  854) {coofSizeFont = 1.4f; }
			else 
				if (width <=  960) {coofSizeFont = 1.8f; }
			else 
				if (width <= 1024) {coofSizeFont = 2; }
			else 
				if (width <= 1136) {coofSizeFont = 2; }
			else 
				if (width <= 1280) {coofSizeFont = 2.2f; }
			else 
				if (width <= 1920) {coofSizeFont = 2.6f; }
			else 
				if (width <= 2560) {coofSizeFont = 3; }
			else 
				if (width <= 100000) {coofSizeFont = 3.6f; }
			stl.fontSize=(int)(stl.fontSize*coofSizeFont);
		}
		/// <summary>
		/// Handler for "beginJob". It preloads an ad, pauses the game and opens the briefing for
		/// job codes 1 to 4, remembering the code in codeJob for the Start and Restart buttons.
		/// </summary>
		void JobsManager(int codeJobs)
		{
			Messenger<string>.Broadcast("adsAction","load");

			// Time stops before the switch, so for a code outside 1 to 4 the game stays paused
			// with no briefing opened by this call.
			Time.timeScale=0;
			switch (codeJobs) {
			case 1:
				reward=RaceReward;
			
				nameJob=langManager.GetTextValue("jobRaceToPoint");
				aboutJob=langManager.GetTextValue("jobRaceToPointAbout");
				codeJob=1;
				beginGUI=true;
				break;
			case 2:
				reward=DeveleryReward;
				nameJob=langManager.GetTextValue("jobDevelery");
				aboutJob=langManager.GetTextValue("jobDeveleryAbout");
				codeJob=2;
				beginGUI=true;
				break;
			case 3:
				reward=InstReward;
				nameJob=langManager.GetTextValue("jobInst");
				aboutJob=langManager.GetTextValue("jobInstAbout");
				codeJob=3;
				beginGUI=true;
				break;
			case 4:
				reward=TaxiReward;
				nameJob=langManager.GetTextValue("jobTaxi");
				aboutJob=langManager.GetTextValue("jobTaxiAbout");
				codeJob=4;
				beginGUI=true;
				break;
			}
		}

		/// <summary>
		/// The else-if chain draws one panel per call: briefing first, then result, free coins,
		/// shop, and pause last. The sit-in-car button is drawn on top of whichever panel is
		/// showing, unless the game is paused.
		/// </summary>
		void OnGUI () {
			// The button is centred: it is Screen.height wide and starts half a height left of the
			// screen centre.
			if (GUISitInCar&&!pauseGUI) {
				if (GUI.Button (new Rect (Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.4f, Screen.height, Screen.height * 0.2f), langManager.GetTextValue("txtSitInCar"), stlSitInCar)) {
						GUISitInCar=false;
						Messenger<GameObject>.Broadcast("sitInCar",CarSit);
						// Requires an active object tagged "fpc"; FindGameObjectWithTag returns
						// null otherwise, and SetActive would throw.
						GameObject.FindGameObjectWithTag("fpc").SetActive(false);
				}
			}
			if (beginGUI) {
				BeginGUI();
			}else if(resultGUI){
				ResultGUI();
			}else if(freeMany){
				FreeMany();
			}else if(buyMany){
				BuyMany();
			}else if(pauseGUI){
				GUIPause();
			}
		}
		/// <summary>
		/// Pause and settings panel. The toggles and the quality button only change fields; the
		/// changes are saved and applied by SetSettings when Restart, Back or Menu is pressed.
		/// </summary>
		void GUIPause()
		{
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty, stlFonBlack);

			GUI.Box (new Rect (0, 0, Screen.width, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, Screen.height * 0.9f, Screen.width, Screen.height * 0.1f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, 0, Screen.width-Screen.height * 0.18f, Screen.height * 0.08f), string.Empty + many, stlMany);

			GUI.Box (new Rect (0, Screen.height*0.1f, Screen.width*0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);
			GUI.Box (new Rect (0, Screen.height*0.3f, Screen.width*0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);
			GUI.Box (new Rect (0, Screen.height*0.5f, Screen.width*0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);
			GUI.Box (new Rect (0, Screen.height*0.7f, Screen.width*0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);

			GUI.Box (new Rect (Screen.width*0.5f, Screen.height*0.1f, Screen.width*0.5f, Screen.height*0.18f), string.Empty, stlLightFon);
			GUI.Box (new Rect (Screen.width*0.5f, Screen.height*0.3f, Screen.width*0.5f, Screen.height*0.18f), string.Empty, stlLightFon);
			GUI.Box (new Rect (Screen.width*0.5f, Screen.height*0.5f, Screen.width*0.5f, Screen.height*0.18f), string.Empty, stlLightFon);

			// backMes 3 makes the shop's back button reopen this pause panel.
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.16f, 0, Screen.height * 0.16f, Screen.height * 0.08f), string.Empty, stlBuyMany)) {
				beginGUI=false;
				buyMany=true;
				backMes=3;
				pauseGUI=false;
			}
			// Settings are saved before the reload. Time.timeScale is set back to 1 because the
			// scene load does not reset it.
			if (GUI.Button (new Rect (0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnRestart"), stlButtonBack)) {
				
				Messenger<string>.Broadcast("adsAction","show int");
				SetSettings();
				Time.timeScale=1;
				Application.LoadLevel(Application.loadedLevelName); 
			}
			// Clearing pauseGUI after the broadcast matters: this object's ShowPause handler on
			// "guipause" sets pauseGUI true for any argument.
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonStart)) {
				Time.timeScale=1;
				Messenger<bool>.Broadcast("guipause",false);
				pauseGUI=false;
				SetSettings();
				Messenger.Broadcast("choseLang");
			}
			// Leaves for the scene named "load" after saving the settings and unpausing.
			if (GUI.Button (new Rect (Screen.width*0.5f-Screen.height * 0.175f, Screen.height*0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnInMenu"), stlButtonMenu)) {
				Time.timeScale=1;
				SetSettings();
				Application.LoadLevel("load");
			}

			GUI.Box (new Rect (Screen.width*0.01f, Screen.height*0.1f, Screen.width*0.4f, Screen.height * 0.18f), langManager.GetTextValue("setMusic"), stlNameSettings);
			GUI.Box (new Rect (Screen.width*0.01f, Screen.height*0.3f, Screen.width*0.4f, Screen.height * 0.18f), langManager.GetTextValue("setSound"), stlNameSettings);
			GUI.Box (new Rect (Screen.width*0.01f, Screen.height*0.5f, Screen.width*0.4f, Screen.height * 0.18f), langManager.GetTextValue("setShadows"), stlNameSettings);
			GUI.Box (new Rect (Screen.width*0.01f, Screen.height*0.7f, Screen.width*0.4f, Screen.height * 0.18f), langManager.GetTextValue("setBloom"), stlNameSettings);
		
			GUI.Box (new Rect (Screen.width*0.51f, Screen.height*0.1f, Screen.width*0.25f, Screen.height * 0.18f), langManager.GetTextValue("setLang"), stlNameSettings);
			GUI.Box (new Rect (Screen.width*0.51f, Screen.height*0.3f, Screen.width*0.25f, Screen.height * 0.18f), langManager.GetTextValue("setTypeControl"), stlNameSettings);
			GUI.Box (new Rect (Screen.width*0.51f, Screen.height*0.5f, Screen.width*0.25f, Screen.height * 0.18f), langManager.GetTextValue("setQuality"), stlNameSettings);

			// Each toggle flips its flag and swaps its style between stlOn and stlOff, so the
			// button shows the new state on the next frame.
			if (GUI.Button (new Rect (Screen.width*0.5f-Screen.height * 0.2f, Screen.height*0.12f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlMusic)) {
				if(music){
					music=false;
					stlMusic=stlOff;
				}else{
					music=true;
					stlMusic=stlOn;
				}
			}
			if (GUI.Button (new Rect (Screen.width*0.5f-Screen.height * 0.2f, Screen.height*0.32f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlSound)) {
				if(sound){
					sound=false;
					stlSound=stlOff;
				}else{
					sound=true;
					stlSound=stlOn;
				}
			}
			if (GUI.Button (new Rect (Screen.width*0.5f-Screen.height * 0.2f, Screen.height*0.52f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlShadows)) {
				if(shadows){
					shadows=false;
					stlShadows=stlOff;
				}else{
					shadows=true;
					stlShadows=stlOn;
				}
			}
			if (GUI.Button (new Rect (Screen.width*0.5f-Screen.height * 0.2f, Screen.height*0.72f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlBloom)) {
				if(bloom){
					bloom=false;
					stlBloom=stlOff;
				}else{
					bloom=true;
					stlBloom=stlOn;
				}
			}

			// Switches the manager at once, then re-reads the control and quality names so they
			// show in the new language.
			if (GUI.Button (new Rect (Screen.width*0.75f, Screen.height*0.12f, Screen.width*0.24f, Screen.height * 0.14f),langManager.GetTextValue("setLangName"), stlValueSettings)) {
				// Trace: with "en" and counLang 1, counLang becomes 2 and picks "ru". With "ru",
				// counLang is forced to 2, becomes 3, wraps to 1 and picks "en". So the button
				// toggles between the two languages.
				if(lang=="ru")counLang=2;
				counLang++;
				if(counLang>nameLang.Length){
					counLang=1;
				}
				langManager = LanguageManager.Instance;
				langManager.ChangeLanguage(nameLang[counLang-1]);
				lang=nameLang[counLang-1];
				switch (typeControl) {
				case 1:
					controlName=langManager.GetTextValue("setArrow");
					break;
				case 2:
					controlName=langManager.GetTextValue("setAks");
					break;
				case 3:
					controlName=langManager.GetTextValue("setWheel");
					break;
				}
				switch (quality) {
				case 1:
					qualityName=langManager.GetTextValue("setQLow");
					break;
				case 2:
					qualityName=langManager.GetTextValue("setQNorm");
					break;
				case 3:
					qualityName=langManager.GetTextValue("setQHight");
					break;
				}
			}
			// Cycles 1, 2, 3, 1. The new scheme is saved at once rather than in SetSettings.
			if (GUI.Button (new Rect (Screen.width*0.75f, Screen.height*0.32f, Screen.width*0.24f, Screen.height * 0.14f), controlName, stlValueSettings)) {
				typeControl++;
				if (typeControl>3) {
					typeControl=1;
				}
				switch (typeControl) {
				case 1:
					controlName=langManager.GetTextValue("setArrow");
					break;
				case 2:
					controlName=langManager.GetTextValue("setAks");
					break;
				case 3:
					controlName=langManager.GetTextValue("setWheel");
					break;
				}
				Debug.LogError(typeControl);
				ObscuredPrefs.SetInt("typeControl",typeControl);
				ObscuredPrefs.Save();
				// Listeners receive the scheme as 0 to 2.
				Messenger<int>.Broadcast("typeControl",typeControl-1);
			}
			// Cycles 1, 2, 3, 1. The choice takes effect only through SetSettings when the panel
			// is left.
			if (GUI.Button (new Rect (Screen.width*0.75f, Screen.height*0.52f, Screen.width*0.24f, Screen.height * 0.14f), qualityName, stlValueSettings)) {
				quality++;
				if (quality>3) {
					quality=1;
				}
				switch (quality) {
				case 1:
					qualityName=langManager.GetTextValue("setQLow");
					break;
				case 2:
					qualityName=langManager.GetTextValue("setQNorm");
					break;
				case 3:
					qualityName=langManager.GetTextValue("setQHight");
					break;
				}
			}
		}
		/// <summary>
		/// Briefing panel opened by JobsManager while time is frozen. It shows the job text, the
		/// reward and the balance.
		/// </summary>
		void BeginGUI()
		{	
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty, stlFonBlack);
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, Screen.height*0.9f, Screen.width, Screen.height * 0.1f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, Screen.height*0.15f, Screen.width, Screen.height * 0.15f), nameJob, stlNameJob);
			GUI.Box (new Rect (Screen.width*0.1f, Screen.height*0.3f, Screen.width*0.8f, Screen.height * 0.67f), aboutJob, stlAboutJob);
			GUI.Box (new Rect (Screen.width*0.2f, Screen.height*0.9f, Screen.width*0.6f, Screen.height * 0.1f), langManager.GetTextValue("txtReward")+": "+reward, stlRewardUnder);
			GUI.Box (new Rect (0, 0, Screen.width-Screen.height * 0.18f, Screen.height * 0.08f), string.Empty + many, stlMany);
			// backMes 1 makes the shop return here.
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.16f, 0, Screen.height * 0.16f, Screen.height * 0.08f), string.Empty, stlBuyMany)) {
				beginGUI=false;
				buyMany=true;
				backMes=1;
			}
			// Closes the briefing without starting the job, unpauses and unmutes.
			if (GUI.Button (new Rect (0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonBack)) {
				beginGUI=false;
				pauseGUI=false;
				Messenger<bool>.Broadcast("showCarGUI",true);
				Time.timeScale=1;
				Messenger<bool>.Broadcast("mute",false);
			}
			// Each case closes the briefing, unpauses and broadcasts the begin event for the job
			// remembered in codeJob.
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnStart"), stlButtonStart)) {
				Messenger<bool>.Broadcast("mute",false);
				pauseGUI=false;
				Messenger<bool>.Broadcast("showCarGUI",true);
				// A codeJob outside 1 to 4 matches no case, so the briefing stays open.
				switch (codeJob) {
				case 1:
					beginGUI=false;
					
					Time.timeScale=1;
					Messenger.Broadcast("raceToPointBegin");
					Messenger<bool>.Broadcast("showCarGUI",true);
					break;
				case 2:
					beginGUI=false;

					Time.timeScale=1;
					Messenger.Broadcast("DeveleryBegin");
					Messenger<bool>.Broadcast("showCarGUI",true);
					break;
				case 3:
					beginGUI=false;
					
					Time.timeScale=1;
					Messenger.Broadcast("InstBegin");
					Messenger<bool>.Broadcast("showCarGUI",true);
					break;
				case 4:
					beginGUI=false;
					
					Time.timeScale=1;
					Messenger.Broadcast("TaxiBegin");
					Messenger<bool>.Broadcast("showCarGUI",true);
					break;
				}
			}
		}
		/// <summary>
		/// Result panel opened by ResultManager. It shows the outcome, the reward table and buttons
		/// to watch a video, continue or restart.
		/// </summary>
		void ResultGUI()
		{
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty, stlFonBlack);
			GUI.Box (new Rect (0, Screen.height*0.9f, Screen.width, Screen.height * 0.1f), string.Empty, stlPlaneBlack);
			// The video button shows only when an ad is ready and the loss was not the kill case.
			// Its caption is the double-reward text on a win and the flat-2000 text on a loss.
			if (!killMan && canShowVideo) {
				if (GUI.Button (new Rect (Screen.width*0.5f-Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.7f, Screen.height * 0.1f), strFree, stlButtonX2)) {
					// Cleared before the request so the button disappears and cannot start a
					// second video. The payout arrives later through IShowedVideo.
					canShowVideo=false;
					Messenger<string>.Broadcast("adsAction","show video");
				}
			}
			GUI.Box(new Rect(0,Screen.height*0.02f,Screen.width,Screen.height*0.15f),strWin,stlWin);
			GUI.Box(new Rect(0,Screen.height*0.17f,Screen.width,Screen.height*0.1f),strLose,stlResultLight);
			// Example after a win with reward 3000 and bonus 450: the rows read +3000, +450 and
			// +3450.
			if(!killMan){
				GUI.Box(new Rect(Screen.width*0.2f,Screen.height*0.28f,Screen.width*0.4f,Screen.height*0.15f),string.Empty,stlPlaneBlack);
				GUI.Box(new Rect(Screen.width*0.2f,Screen.height*0.45f,Screen.width*0.4f,Screen.height*0.15f),string.Empty,stlPlaneBlack);
				GUI.Box(new Rect(Screen.width*0.2f,Screen.height*0.62f,Screen.width*0.4f,Screen.height*0.15f),string.Empty,stlPlaneBlack);

				GUI.Box(new Rect(Screen.width*0.22f,Screen.height*0.28f,Screen.width*0.38f,Screen.height*0.15f),langManager.GetTextValue("txtReward"),stlResult);
				GUI.Box(new Rect(Screen.width*0.22f,Screen.height*0.45f,Screen.width*0.38f,Screen.height*0.15f),langManager.GetTextValue("txtBonusTime"),stlResult);
				GUI.Box(new Rect(Screen.width*0.22f,Screen.height*0.62f,Screen.width*0.38f,Screen.height*0.15f),langManager.GetTextValue("txtResult"),stlResultAll);

				GUI.Box(new Rect(Screen.width*0.62f,Screen.height*0.28f,Screen.width*0.18f,Screen.height*0.15f),string.Empty,stlPlaneBlackLight);
				GUI.Box(new Rect(Screen.width*0.62f,Screen.height*0.45f,Screen.width*0.18f,Screen.height*0.15f),string.Empty,stlPlaneBlackLight);
				GUI.Box(new Rect(Screen.width*0.62f,Screen.height*0.62f,Screen.width*0.18f,Screen.height*0.15f),string.Empty,stlPlaneBlackLight);

				GUI.Box(new Rect(Screen.width*0.62f,Screen.height*0.28f,Screen.width*0.18f,Screen.height*0.15f),"+"+reward,stlResultLight);
				GUI.Box(new Rect(Screen.width*0.62f,Screen.height*0.45f,Screen.width*0.18f,Screen.height*0.15f),"+"+bonus,stlResultLight);
				GUI.Box(new Rect(Screen.width*0.62f,Screen.height*0.62f,Screen.width*0.18f,Screen.height*0.15f),"+"+(reward+bonus),stlResultAllLight);
			}
			// Continue is the only exit shown in the kill case. It also resets killMan for the
			// next result.
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnContinue"), stlButtonStart)) {
				Messenger<bool>.Broadcast("mute",false);
				Time.timeScale=1;
				Messenger<bool>.Broadcast("showCarGUI",true);
				resultGUI=false;
				killMan=false;
				pauseGUI=false;
			}
			// Restart goes straight to the job's begin event for codeJob without reopening the
			// briefing or calling JobsManager again.
			if (!killMan) {
				if (GUI.Button (new Rect (0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnRestart"), stlButtonBack)) {
					Messenger<string>.Broadcast("adsAction","load");
					resultGUI=false;
					Messenger<bool>.Broadcast("mute",false);
					pauseGUI=false;
					Messenger<bool>.Broadcast("showCarGUI",true);
					switch (codeJob) {
					case 1:
						beginGUI=false;
						
						Time.timeScale=1;
						Messenger.Broadcast("raceToPointBegin");
						Messenger<bool>.Broadcast("showCarGUI",true);
						break;
					case 2:
						beginGUI=false;
						
						Time.timeScale=1;
						Messenger.Broadcast("DeveleryBegin");
						Messenger<bool>.Broadcast("showCarGUI",true);
						break;
					case 3:
						beginGUI=false;
						
						Time.timeScale=1;
						Messenger.Broadcast("InstBegin");
						Messenger<bool>.Broadcast("showCarGUI",true);
						break;
					case 4:
						beginGUI=false;
						
						Time.timeScale=1;
						Messenger.Broadcast("TaxiBegin");
						Messenger<bool>.Broadcast("showCarGUI",true);
						break;
					}
				}
			}
		}
		void FreeMany()
		{
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty, stlFonBlack);
			GUI.Box (new Rect (0, Screen.height*0.9f, Screen.width, Screen.height * 0.1f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, 0, Screen.width-Screen.height * 0.18f, Screen.height * 0.08f), string.Empty + many, stlMany);
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.16f, 0, Screen.height * 0.16f, Screen.height * 0.08f), string.Empty, stlBuyMany)) {
				backMes=4;
				freeMany=false;
				resultGUI=false;
				buyMany=true;
			}
			if (GUI.Button (new Rect (0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonBack)) {
				freeMany=false;
				resultGUI=true;
			}
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnSeeAds"), stlButtonStart)) {
				freeMany=false;
				resultGUI=true;
				SoundPlay("click",true);
				paidCoins=true;
				canShowVideo=false;
				Messenger<string>.Broadcast("adsAction","show video");
			}
			if (GUI.Button (new Rect ( Screen.width*0.5f+ (Screen.width * 0.5f - Screen.height * 0.6f) / 2,Screen.height * 0.9f-Screen.width*0.11f, Screen.height * 0.6f, Screen.height * 0.15f), langManager.GetTextValue("btnSeeAds"), stlButtonSeeAds)) {
				freeMany=false;
				resultGUI=true;
				SoundPlay("click",true);
				paidCoins=true;
				canShowVideo=false;
				Messenger<string>.Broadcast("adsAction","show video");
			}
			GUI.Box(new Rect(0,(Screen.height-Screen.width*0.5f)/2,Screen.width*0.5f,Screen.width*0.5f),string.Empty,stlFreeManyLogo);
			GUI.Box(new Rect(Screen.width*0.5f,Screen.height*0.1f,Screen.width*0.5f,Screen.height*0.82f-Screen.width*0.1f),langManager.GetTextValue("txtSeeAdsGetFreeMany")+" "+2000,stlFreeManyAbout);		
		}
		/// <summary>
		/// Coin shop. The top-right button returns to the panel recorded in backMes, and paidCoins
		/// picks between the paid packs and the free-coins tab.
		/// </summary>
		void BuyMany()
		{
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty, stlFonBlack);
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, Screen.height*0.9f, Screen.width, Screen.height * 0.1f), string.Empty, stlPlaneBlack);
			GUI.Box (new Rect (0, 0, Screen.width-Screen.height * 0.18f, Screen.height * 0.08f), string.Empty + many, stlMany);
			// backMes 4 reopens the result panel and also clears pauseGUI; a backMes with no
			// matching branch just closes the shop and lets OnGUI fall through to the next set
			// flag.
			if (GUI.Button (new Rect (Screen.width - Screen.height * 0.16f, 0, Screen.height * 0.16f, Screen.height * 0.08f), string.Empty, stlBackBuyMany)) {
				if(backMes==1){
					beginGUI =true;
				}else if(backMes==2){
					resultGUI=true;
				}else if(backMes==3){
					pauseGUI=true;
				}else if(backMes==4){
					resultGUI=true;
					pauseGUI=false;
				}
				buyMany=false;
			}
		
			// The tab buttons swap styles (stlManyLight for the selected tab) so the selected tab
			// is lit.
			if (paidCoins) {
				if (GUI.Button (new Rect (0,Screen.height * 0.9f, Screen.width*0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnBuyCoints"), stlManyLight)) {
					SoundPlay("click",true);
					paidCoins=true;
				}
				// The free tab's button appears only while a video is ready, so the free tab
				// cannot be entered without one.
				if (canShowVideo&&GUI.Button (new Rect (Screen.width*0.5f,Screen.height * 0.9f, Screen.width*0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnFreeCoints"), stlManyNoLight)) {
					SoundPlay("click",true);
					paidCoins=false;
				}
				PaidCoints();
			}else{
				if (GUI.Button (new Rect (0,Screen.height * 0.9f, Screen.width*0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnBuyCoints"), stlManyNoLight)) {
					SoundPlay("click",true);
					paidCoins=true;
				}
				if (GUI.Button (new Rect (Screen.width*0.5f,Screen.height * 0.9f, Screen.width*0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnFreeCoints"), stlManyLight)) {
					SoundPlay("click",true);
					paidCoins=false;
				}
				// paidCoins goes back to true so the shop reopens on the paid tab. The 2000 coins
				// arrive later through IShowedVideo.
				if (GUI.Button (new Rect ( Screen.width*0.5f+ (Screen.width * 0.5f - Screen.height * 0.6f) / 2,Screen.height * 0.9f-Screen.width*0.11f, Screen.height * 0.6f, Screen.height * 0.15f), langManager.GetTextValue("btnSeeAds"), stlButtonSeeAds)) {
					SoundPlay("click",true);
					paidCoins=true;
					canShowVideo=false;
					Messenger<string>.Broadcast("adsAction","show video");
				}
				GUI.Box(new Rect(0,(Screen.height-Screen.width*0.5f)/2,Screen.width*0.5f,Screen.width*0.5f),string.Empty,stlFreeManyLogo);
				GUI.Box(new Rect(Screen.width*0.5f,Screen.height*0.1f,Screen.width*0.5f,Screen.height*0.82f-Screen.width*0.1f),langManager.GetTextValue("txtSeeAdsGetFreeMany")+" "+2000,stlFreeManyAbout);		
			}
		}
		
		/// <summary>
		/// Lays out a 3 × 2 grid of cards, each 0.3 W wide and 0.2 W tall, where W is the screen
		/// width. Each card is drawn first and then covered by an invisible full-card button that
		/// broadcasts "buy" with its pack id.
		/// </summary>
		void PaidCoints()
		{
			// The 0.1 W left over beside three cards is split into four equal gaps of 0.025 W.
			// Example with W = 1000: the cards start at x = 25, 350 and 675 and end at 975.
			float beginX=(Screen.width - Screen.width * 0.9f) / 4;
			// The height between the top bar (0.08 H) and the tab bar at 0.9 H is 0.82 H; two card
			// rows use 0.4 W of it and the rest makes three gaps. Example with H = 600 and W =
			// 1000: (492 − 400) / 3 ≈ 30.7, so row one starts at ≈ 78.7.
			float beginY=(Screen.height*0.82f-Screen.width*0.4f)/3+Screen.height*0.08f;
			GUI.Box(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlLightFon);
			GUI.Box(new Rect(beginX+Screen.width*0.002f,beginY+Screen.width*0.002f,Screen.width*0.296f,Screen.width*0.196f),string.Empty,strBuyManyPlane1);
			
			GUI.Box(new Rect(beginX+Screen.width*0.2f,beginY+Screen.width*0.05f,Screen.width*0.1f,Screen.width*0.15f),string.Empty,strBuyManyImg);
			
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.008f,Screen.width*0.292f,Screen.width*0.05f),"1,500,000",strNowPrice);
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),"1,000,000",strSalePrice);
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),string.Empty,strSalePrice);
			
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.1f),"7$",stlBuyPrice);
			// The invisible button is drawn after the boxes so it takes the click over the whole
			// card.
			if(GUI.Button(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlEmpty)){
				SoundPlay("click",true);
				Messenger<string>.Broadcast("buy","1500k");
			}
			
			beginX=(Screen.width - Screen.width * 0.9f) / 4*2+Screen.width*0.3f;
			GUI.Box(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlLightFon);
			GUI.Box(new Rect(beginX+Screen.width*0.002f,beginY+Screen.width*0.002f,Screen.width*0.296f,Screen.width*0.196f),string.Empty,strBuyManyPlane1);
			
			GUI.Box(new Rect(beginX+Screen.width*0.2f,beginY+Screen.width*0.05f,Screen.width*0.1f,Screen.width*0.15f),string.Empty,strBuyManyImg);
			
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.008f,Screen.width*0.292f,Screen.width*0.05f),"500,000",strNowPrice);
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),"400,000",strSalePrice);
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),string.Empty,strSalePrice);
			
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.1f),"4.9$",stlBuyPrice);
			if(GUI.Button(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlEmpty)){
				SoundPlay("click",true);
				Messenger<string>.Broadcast("buy","500k");
			}
			
			beginX=(Screen.width - Screen.width * 0.9f) / 4*3+Screen.width*0.6f;
			GUI.Box(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlLightFon);
			GUI.Box(new Rect(beginX+Screen.width*0.002f,beginY+Screen.width*0.002f,Screen.width*0.296f,Screen.width*0.196f),string.Empty,strBuyManyPlane1);
			
			GUI.Box(new Rect(beginX+Screen.width*0.2f,beginY+Screen.width*0.05f,Screen.width*0.1f,Screen.width*0.15f),string.Empty,strBuyManyImg);
			
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.008f,Screen.width*0.292f,Screen.width*0.05f),"150,000",strNowPrice);
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),"120,000",strSalePrice);
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),string.Empty,strSalePrice);
			
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.1f),"2.5$",stlBuyPrice);
			if(GUI.Button(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlEmpty)){
				SoundPlay("click",true);
				Messenger<string>.Broadcast("buy","150k");
			}
			
			beginX=(Screen.width - Screen.width * 0.9f) / 4;
			// The second row starts after two gaps plus one card height. With the same example:
			// 61.3 + 48 + 200 ≈ 309.3, which leaves one gap of ≈ 30.7 under row one's end at ≈
			// 278.7.
			beginY=(Screen.height*0.82f-Screen.width*0.4f)/3*2+Screen.height*0.08f+Screen.width*0.2f;
			GUI.Box(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlLightFon);
			GUI.Box(new Rect(beginX+Screen.width*0.002f,beginY+Screen.width*0.002f,Screen.width*0.296f,Screen.width*0.196f),string.Empty,strBuyManyPlane1);
			
			GUI.Box(new Rect(beginX+Screen.width*0.2f,beginY+Screen.width*0.05f,Screen.width*0.1f,Screen.width*0.15f),string.Empty,strBuyManyImg);
			
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.008f,Screen.width*0.292f,Screen.width*0.05f),"75,000",strNowPrice);
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),"50,000",strSalePrice);
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),string.Empty,strSalePrice);
			
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.1f),"1.5$",stlBuyPrice);
			if(GUI.Button(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlEmpty)){
				SoundPlay("click",true);
				Messenger<string>.Broadcast("buy","75k");
			}
			
			beginX=(Screen.width - Screen.width * 0.9f) / 4*2+Screen.width*0.3f;
			GUI.Box(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlLightFon);
			GUI.Box(new Rect(beginX+Screen.width*0.002f,beginY+Screen.width*0.002f,Screen.width*0.296f,Screen.width*0.196f),string.Empty,strBuyManyPlane1);
			
			GUI.Box(new Rect(beginX+Screen.width*0.2f,beginY+Screen.width*0.05f,Screen.width*0.1f,Screen.width*0.15f),string.Empty,strBuyManyImg);
			
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.008f,Screen.width*0.292f,Screen.width*0.05f),"25,000",strNowPrice);
			GUI.Box(new Rect(beginX+Screen.width*0.006f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),"20,000",strSalePrice);
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.058f,Screen.width*0.15f,Screen.width*0.05f),string.Empty,strSalePrice);
			
			GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.1f,Screen.width*0.2f,Screen.width*0.1f),"0.99$",stlBuyPrice);
			if(GUI.Button(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlEmpty)){
				SoundPlay("click",true);
				Messenger<string>.Broadcast("buy","25k");
			}

			// The sixth card appears only while a video is ready; pressing it switches the shop to
			// the free tab.
			if (canShowVideo) {
				beginX=(Screen.width - Screen.width * 0.9f) / 4*3+Screen.width*0.6f;
				GUI.Box(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlLightFon);
				GUI.Box(new Rect(beginX+Screen.width*0.002f,beginY+Screen.width*0.002f,Screen.width*0.296f,Screen.width*0.196f),string.Empty,strBuyManyPlane1);
				
				GUI.Box(new Rect(beginX+Screen.width*0.004f,beginY+Screen.width*0.028f,Screen.width*0.2f,Screen.width*0.1f),langManager.GetTextValue("btnFreeCoints"),stlSettingName);
				GUI.Box(new Rect(beginX+Screen.width*0.2f,beginY+Screen.width*0.028f,Screen.width*0.1f,Screen.width*0.1f),string.Empty,stlRuletkaMany);
				if(GUI.Button(new Rect(beginX,beginY,Screen.width*0.3f,Screen.width*0.2f),string.Empty,stlEmpty)){
					SoundPlay("click",true);
					paidCoins=false;
				}
			}

		}

		void SoundPlay(string i,bool j)
		{
		}
	}
}
