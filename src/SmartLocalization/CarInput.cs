/*
 * Turns touch, tilt or keyboard input into motor, steering and handbrake values, and draws the
 * in-car IMGUI buttons, map overlay and job timer. Each frame Update reads input according to the
 * control mode held in aks (pedals, accelerometer or on-screen wheel), or keyboard axes when key
 * is set, and broadcasts the result as "inputCar" through Messenger. OnGUI draws buttons that
 * pause, open the map, toggle lights and control mode, and broadcast events. Other objects drive
 * this class back through the listeners registered in OnEnable and removed in OnDisable. Start
 * must fill the private styles, langManager, the saved control type and the font scale before the
 * GUI relies on them. Pause state is shared through Time.timeScale and the show, man and manGUI
 * flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using SmartLocalization;

namespace SmartLocalization
{
	/// <summary>
	/// Класс отвечающий за управление и за GUI при управлении.
	/// </summary>
	public class CarInput : MonoBehaviour
	{
		/// <summary>
		/// Repeats the 2x/4x button rectangle drawn in OnGUI, in GUI coordinates with y measured
		/// from the top. Update tests touches against it after flipping touch y. It is computed
		/// from Screen.height when the object is created, so a later resolution change does not
		/// move it. With a height of 1080 it is (0, 216, 162, 162).
		/// </summary>
		private Rect R_Rect = new Rect (Screen.height * 0, Screen.height * 0.2f, Screen.height * 0.15f, Screen.height * 0.15f);
		/// <summary>
		/// Repeats the camera button rectangle, also tested in Update; a height of 1080 gives (216,
		/// 0, 162, 162).
		/// </summary>
		private Rect Cam_Rect = new Rect (Screen.height * 0.2f, 0, Screen.height * 0.15f, Screen.height * 0.15f);

		public GUITexture leftPedalGUI;									// Левая педаль.
		public GUITexture rightPedalGUI;								// Правая педаль.
		public GUITexture gasPedalGUI;									// Педаль газа.
		public GUITexture brakePedalGUI;								// Педаль тормоза.

		public GUITexture LeftJoystick;									// Левый джойстик.
		public GUITexture RightJoystick;								// Правый джойстик.

		public GUIStyle st_pause;										// Дефолтный стиль паузы.
		public GUIStyle st_map;											// Дефолтный стиль включения/выключения карты.
		/// <summary>
		/// st_light, st_x2x4 and st_aks are the current icons, each swapped between its paired
		/// public styles; Start assigns them before the first OnGUI.
		/// </summary>
		private GUIStyle st_light;										// Дефолтный стиль включения/выключения фар.
		public GUIStyle st_lightOn;										// Дефолтный стиль выключения фар.
		public GUIStyle st_lightOff;									// Дефолтный стиль включения фар. 
		private GUIStyle st_x2x4;										// Дефолтный стиль переключения скорости полного привода.
		public GUIStyle st_x2;											// Дефолтный стиль переключения скорости заднего привода.
		public GUIStyle st_x4;											// Дефолтный стиль переключения скорости полного привода.
		public GUIStyle st_exit;										// Дефолтный стиль выхода их тачки.
		public GUIStyle st_set;											// Дефолтный стиль настроек.
		public GUIStyle st_cam;											// Дефолтный стиль камеры.
		public GUIStyle st_begin;										// Дефолтный стиль выключения/включения руля.
		private GUIStyle st_aks;										// Дефолтный стиль вида управления.
		public GUIStyle st_aksOff;										// Дефолтный стиль управления педалями.
		public GUIStyle st_aksOn;										// Дефолтный стиль управления акселерометром.
		public GUIStyle st_aksWheel;									// Дефолтный стиль управления рулем.
		public GUIStyle stlTimer;										// Дефолтный стиль таймера.
		public GUIStyle stlBeginJob;									// Дефолтный стиль кнопки взятия задания.

		private bool b_light;											// Включены/выключены фары. 
		private bool b_x4;												// Полный/задний привод (сменен ли).
		/// <summary>
		/// Gates all in-car buttons in OnGUI and the 2x/4x and camera taps in Update.
		/// </summary>
		private bool show = true;										// Отображать ли джойстики на экране или нет.
		private bool advSet;											// Отображать или нет дополнительные кнопки.

		// Управляющие переменные
		private int aks;												// Тип управления : 0 - педали ,1 - акселерометр и 2 - руль.
		/// <summary>
		/// Sent each frame in "inputCar"; touch pedals ease it toward 1 or -1, and the keyboard
		/// sets it straight from the Vertical axis.
		/// </summary>
		private float motorInput;										// Ускорение (торможение).
		private float steerInput;										// Поворот.
		private bool handBrake;											// Ручной тормоз.
		private bool changingGear = false;								// Переключается ли передача сейчас.
		/// <summary>
		/// Public switch: when true, Update calls KeyboardControlling and skips all touch, tilt and
		/// wheel handling.
		/// </summary>
		public bool key;												// Управление с компьютера или телефона (key == true - управление с компьютера, key == false - управление с телефона)

		private bool centerSteer = false;								// Нужно ли обнулить поворот на скорости.
		private int codeJobs;											// Код задания.

		private bool beginJob;											// Показывать кнопку взятия задания или нет	
		/// <summary>
		/// Divides the wheel angle into steerInput; with 180, an angle of 90 gives steerInput -0.5.
		/// </summary>
		public float steeringWheelMaximumsteerAngle = 180f;				// Максимальный угол поворота руля.
		/// <summary>
		/// SteeringWheelInit overwrites this with Screen.width / 3.4, so a value set in the
		/// inspector does not survive Start.
		/// </summary>
		public float steeringWheelGuiScale = 128f;						// Размер руля на экране.
		public float steeringWheelXOffset = 10f;						// Отступ руля с левой стороны.
		public float steeringWheelYOffset = 10f;						// Отступ руля снизу.
		public Vector2 steeringWheelPivotPos = Vector2.zero;			// Ось вращения руля.
		/// <summary>
		/// Degrees per second the wheel turns back toward zero when released; at 200 and 60 fps,
		/// that is about 3.3 degrees per frame.
		/// </summary>
		public float steeringWheelResetPosspeed = 200f;					// Скорость возвращения руля в нормальное положение.

		private float timeShow;											// Таймер для показа кнопки начала выполнения задания.
		private bool timer;												// Показывать ли таймер на экране.
		private float timeTimer;										// Переменная для таймера.
		private string strTime;											// Текст для таймера на экране.

		private List<SmartCultureInfo> availableLanguages;				// Доступные язки.
		private LanguageManager langManager;							// Менеджер языков из SmartLocalization

		public Texture2D steeringWheelTexture;							// Текстура руля.

		private float steeringWheelsteerAngle;							// Угол поворота руля.
		private bool steeringWheelIsTouching;							// Касаются ли руля?
		/// <summary>
		/// -1 until a touch begins inside the wheel rectangle; after that it holds that finger's
		/// id.
		/// </summary>
		private int touchId = -1;										// ID касания.
		private Rect steeringWheelTextureRect;							// Прямоугольник с текстурой руля.
		private Vector2 steeringWheelWheelCenter;						// Центр руля.
		private float steeringWheelOldAngle;							// Предыдущий угол поворота.
		private Vector2 touchPos;										// Позиция касания.
		private bool wheel = false;										// Да или нет управление рулем.

		/// <summary>
		/// When true, OnGUI draws the top-right pause button even while show is false, which is the
		/// on-foot state set by the exit button.
		/// </summary>
		private bool manGUI;											// Нужко ли показывать большую кнопку для возвращения в игру.
		private bool man;												// Находится ли игрок из машины.
		private float coofSizeFont;										// Коофициент увеличения шрифта.

		private bool showMap;											// Показывать ли карту.
		private float widthMap1 = 1000f;								// Ширина карты первого уровня.
		private float widthMap2 = 1024f;								// Ширина карты второго уровня.
		/// <summary>
		/// World-to-map scale for the second map layout; Start replaces it by level name.
		/// </summary>
		private float widthMap = 1024f;									// Ширина карты.
		public Texture2D map1;											// Текстура первой карты.
		public Texture2D map2;											// Текстура второй карты.
		public GUIStyle quest;											// Текстура метки на карте.
		public GUIStyle mapImg;											// Текстура карты.
		private Transform car;											// Машина.
		private bool showQuest;											// Показывать метку или нет.
		private float posQuestX;										// Позиция метки X.
		private float posQuestZ;										// Позиция метки Y.
		public Texture2D carTexture;									// Текстура машины.
		/// <summary>
		/// Selects the layout in ShowMap that is centred on the world origin with a fixed 500-unit
		/// scale; widthMap is not used in that layout.
		/// </summary>
		private bool map1act;											// Действует ли карта 1.
		public GUIStyle st_black;										// Стиль окна на заднем фоне карты.

		private void Start ()
		{
			// Any other level name leaves widthMap at 1024 and the mapImg background unchanged.
			if (Application.loadedLevelName == "map1") {
				widthMap = widthMap1;
				mapImg.normal.background = map1;
				map1act = true;
			} else if (Application.loadedLevelName == "map2") {
				widthMap = widthMap2;
				mapImg.normal.background = map2;
			}

			// These private styles start on the rear-drive, lights-off and pedals icons.
			st_x2x4 = st_x2;
			st_light = st_lightOff;

			st_aks = st_aksOff;

			SteeringWheelInit ();	

			int t = 1;

			// The stored value is one-based (1 pedals, 2 accelerometer, 3 wheel). A missing key is
			// written as 1, so pedals are the default. OnGUI saves aks + 1 to keep the same
			// offset.
			if (!ObscuredPrefs.HasKey ("typeControl")) {
				ObscuredPrefs.SetInt ("typeControl", 1);
				t = 1;
			} else {
				t = ObscuredPrefs.GetInt ("typeControl");
			}

			SetTypeControl (t - 1);

			string lang;

			// Same default-and-read logic as ChoseLang: a missing "lang" key is stored as "en".
			if (!ObscuredPrefs.HasKey ("lang")) {
				ObscuredPrefs.SetString ("lang", "en");
				lang = "en";
			} else {
				lang = ObscuredPrefs.GetString ("lang");
			}
		
			langManager = LanguageManager.Instance;
			langManager.ChangeLanguage (lang);	// Меняем его.
			// Multiplies the styles' current font sizes, so a second call would enlarge them
			// again.
			SetFontSize();
		}

		/// <summary>
		/// Chooses a multiplier from the screen width band. For example, a width of 1280 gives 2.3,
		/// so a font size of 20 becomes 46. Only the job button and timer styles are scaled.
		/// </summary>
		private void SetFontSize(){
			int w = Screen.width;
			if (w <= 480) {
				coofSizeFont = 1;
			} else if (w <= 854) {
				coofSizeFont = 1.3f;
			} else if (w <= 1024) {
				coofSizeFont = 1.9f;
			} else if (w <= 1280) {
				coofSizeFont = 2.3f;
			} else if (w <= 1920) {
				coofSizeFont = 3.6f;
			} else {
				coofSizeFont = 4;
			}
			ScaleFontSize (stlBeginJob);
			ScaleFontSize (stlTimer);
		}
		private void ScaleFontSize(GUIStyle stl){
			// The cast truncates: 15 * 1.3 = 19.5 becomes 19.
			stl.fontSize = (int)(stl.fontSize * coofSizeFont);
		}


		/// <summary>
		/// Runs only from Update in wheel mode. While a finger holds the wheel, it turns the angle
		/// by how far that finger moved around the centre. Otherwise it looks for a new touch
		/// inside the wheel and eases the angle back to zero.
		/// </summary>
		private void SteeringWheelControlling () // Проверки при управлении рулем.
		{
			if (steeringWheelIsTouching) //  Если трогаем руль.
			{
				// Only the tracked finger updates touchPos. An Ended or Canceled phase releases
				// the wheel, but the angle is still updated from that last position in this frame.
				foreach (Touch t in Input.touches)
                { 
					if (t.fingerId == touchId)
					{
						touchPos = t.position;
						if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended){
							steeringWheelIsTouching = false;
						}
					}
                }
	
				// Vector2.Angle is unsigned (0 to 180 from straight up), so the side of the centre
				// gives the sign. For example, moving from 30 to 45 degrees on the right lowers
				// the angle by 15; later, steerInput = 15 / 180 ≈ 0.083.
				float SteerAngl = Vector2.Angle(Vector2.up, touchPos - steeringWheelWheelCenter);
				// Within 20 pixels of the centre, a small finger movement swings the angle widely,
				// so those positions do not turn the wheel; the old angle is still refreshed
				// below.
				if (Vector2.Distance(touchPos, steeringWheelWheelCenter) > 20)
				{
					if (touchPos.x > steeringWheelWheelCenter.x)
					{
						steeringWheelsteerAngle -= SteerAngl - steeringWheelOldAngle;
					}
					else
					{
						steeringWheelsteerAngle += SteerAngl - steeringWheelOldAngle;
					}
				}
				// Keeps the angle within plus or minus steeringWheelMaximumsteerAngle, so
				// steerInput stays within -1 to 1.
				if (steeringWheelsteerAngle > steeringWheelMaximumsteerAngle)
				{
					steeringWheelsteerAngle = steeringWheelMaximumsteerAngle;
				}
				else if (steeringWheelsteerAngle < -steeringWheelMaximumsteerAngle)
				{
					steeringWheelsteerAngle = -steeringWheelMaximumsteerAngle;
				}

				steeringWheelOldAngle = SteerAngl;
			}
			else
			{
                foreach (Touch t in Input.touches)
                {
					if (t.phase == TouchPhase.Began)
                    {
						// The wheel rectangle is in GUI space, so touch y is flipped for the hit
						// test. The centre is stored in screen space, so the angle uses the raw
						// touch position.
						if (steeringWheelTextureRect.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
						{
							steeringWheelIsTouching = true;
							steeringWheelOldAngle = Vector2.Angle(Vector2.up, t.position - steeringWheelWheelCenter);
							touchId = t.fingerId;
						}
                    }
                }
				// Steps toward zero by speed * deltaTime and snaps to 0 when the step would
				// overshoot. For example, an angle of 2 with a step of 3.3 becomes 0.
				if (!Mathf.Approximately(0, steeringWheelsteerAngle))
				{
					float angl = steeringWheelResetPosspeed * Time.deltaTime;
					if (Mathf.Abs(angl) > Mathf.Abs(steeringWheelsteerAngle))
					{
						steeringWheelsteerAngle = 0;
					}
					else if(steeringWheelsteerAngle > 0)
					{
						steeringWheelsteerAngle -= angl;
					}
					else
					{
						steeringWheelsteerAngle += angl;
					}
				}
			}
		}

		void OnEnable ()
		{
			// we add the event listeners on Enable and remove them on Disable.
			// That way they will always be enabled except when the object is not active.
			Messenger<float, bool>.AddListener("timer", TimerBegin);
			Messenger<int, bool>.AddListener("beginJobGUI", BeginJob);
			Messenger<bool>.AddListener("showCarGUI", SetShowGUI);
			Messenger<bool>.AddListener ("guipause", SetPause);
			Messenger<int>.AddListener ("typeControl", SetTypeControl);
			Messenger.AddListener ("choseLang", ChoseLang);
			// "posQuest" carries the marker's world x, world z and a show flag, which SetPosQuest
			// stores for ShowMap.
			Messenger<float,float,bool>.AddListener("posQuest",SetPosQuest);
		}

		void OnDisable ()
		{			
			Messenger<float, bool>.RemoveListener("timer", TimerBegin);
			Messenger<int, bool>.RemoveListener("beginJobGUI", BeginJob);
			Messenger<bool>.RemoveListener("showCarGUI", SetShowGUI);
			Messenger<bool>.RemoveListener ("guipause", SetPause);
			Messenger<int>.RemoveListener ("typeControl", SetTypeControl);
			Messenger.RemoveListener ("choseLang", ChoseLang);
			Messenger<float,float,bool>.RemoveListener("posQuest",SetPosQuest);
		}

		private void SetPosQuest(float posQx, float posQz, bool setQuest){
			showQuest = setQuest;
			posQuestX = posQx;
			posQuestZ = posQz;
		}


		/// <summary>
		/// Takes the language from ObscuredPrefs rather than from the message, falling back to "en"
		/// when the key is absent.
		/// </summary>
		private void ChoseLang(){
			
			string lang;

			if (!ObscuredPrefs.HasKey ("lang")) {
				ObscuredPrefs.SetString ("lang", "en");
				lang = "en";
			} else {
				lang = ObscuredPrefs.GetString ("lang");
			}

			langManager = LanguageManager.Instance;
			langManager.ChangeLanguage (lang);
		}

		/// <summary>
		/// 0 shows the steering pedals, 1 (accelerometer) and 2 (wheel) hide them. The brake
		/// GUITexture's x is a viewport fraction: 0.75, or 0.1 in accelerometer mode. Any other
		/// value changes only aks.
		/// </summary>
		private void SetTypeControl(int type){
			aks = type;
			if (aks == 0) {
				wheel = false;
				st_aks = st_aksOff;
				leftPedalGUI.gameObject.SetActive (true);
				rightPedalGUI.gameObject.SetActive (true);
				brakePedalGUI.gameObject.transform.position = new Vector3(0.75f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
			}
			else if (aks == 1) {
				wheel = false;
				st_aks = st_aksOn;
				leftPedalGUI.gameObject.SetActive (false);
				rightPedalGUI.gameObject.SetActive (false);
				brakePedalGUI.gameObject.transform.position = new Vector3(0.1f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
			} else if (aks == 2) {
				wheel = true;
				st_aks = st_aksWheel;
				leftPedalGUI.gameObject.SetActive (false);
				rightPedalGUI.gameObject.SetActive (false);
				brakePedalGUI.gameObject.transform.position = new Vector3(0.75f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
			}
		}

		/// <summary>
		/// Only a resume (false) acts, so the "guipause" true that PauseOn broadcasts to this same
		/// listener does nothing here. In the car it calls PauseOff. On foot it restores the
		/// joysticks, the manGUI pause button, the time scale and the sound.
		/// </summary>
		private void SetPause(bool i){
			if (!man) {
				if (i == false) {
					PauseOff ();
				}
			} else {
				
				if (!i) {
					LeftJoystick.gameObject.SetActive (true);
					RightJoystick.gameObject.SetActive (true);
					manGUI = true;
					Time.timeScale = 1f;
					Messenger<bool>.Broadcast ("mute", false);
				}
			}
		}
		private void TimerBegin(float t, bool bt){
			timeTimer = t;
			timer = bt;
		}

		/// <summary>
		/// The show flag drives the begin-job button in OnGUI; timeShow is set to 2 only when it is
		/// shown.
		/// </summary>
		private void BeginJob(int codeJob, bool showBeginJob){
			beginJob = showBeginJob;
			codeJobs = codeJob;
			if (beginJob) {
				timeShow = 2;
			}
		}

		private void EndJob(){

		}

		/// <summary>
		/// Handles "showCarGUI": clears the on-foot flags, then resumes on true or pauses on false.
		/// </summary>
		private void SetShowGUI(bool setShow){
			manGUI = false;
			man = false;
			if (setShow)
				PauseOff ();
			else
				PauseOn ();
		}

		/// <summary>
		/// Toggles the four pedal GUITexture components, not their objects. true also hides the
		/// on-foot joysticks.
		/// </summary>
		private void CarGUI(bool i){
			
			leftPedalGUI.enabled = i;
			rightPedalGUI.enabled = i;
			gasPedalGUI.enabled  = i;
			brakePedalGUI.enabled  = i;
			if (i) {
				LeftJoystick.gameObject.SetActive (false);
				RightJoystick.gameObject.SetActive (false);
			}
		}


		void ChangingGear(bool i){
			changingGear = i;
		}
		/// <summary>
		/// Stops game time, mutes, tells listeners the pause menu is open, and deactivates all four
		/// pedal objects.
		/// </summary>
		private void PauseOn(){
			Time.timeScale = 0f;
			Messenger<bool>.Broadcast ("mute", true);
			Messenger<bool>.Broadcast ("guipause", true);
			show = false;
			this.leftPedalGUI.gameObject.SetActive (false);
			this.rightPedalGUI.gameObject.SetActive (false);
			this.brakePedalGUI.gameObject.SetActive (false);
			this.gasPedalGUI.gameObject.SetActive (false);

		}

		/// <summary>
		/// Reverses PauseOn and restores the layout for the current aks, as SetTypeControl does. It
		/// also reactivates the gas and brake objects that PauseOn deactivated. Only mode 2 sets
		/// wheel here; the other modes leave wheel as it was.
		/// </summary>
		private void PauseOff(){
			show = true;
			Time.timeScale = 1f;
			Messenger<bool>.Broadcast ("mute", false);
			CarGUI (true);
			show = true;

			if (aks == 0) {
				brakePedalGUI.gameObject.SetActive (true);
				gasPedalGUI.gameObject.SetActive (true);
				st_aks = st_aksOff;
				leftPedalGUI.gameObject.SetActive (true);
				rightPedalGUI.gameObject.SetActive (true);
				brakePedalGUI.gameObject.transform.position = new Vector3(0.75f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
			}
			else if (aks == 1) {
				
				brakePedalGUI.gameObject.SetActive (true);
				gasPedalGUI.gameObject.SetActive (true);
				st_aks = st_aksOn;
				leftPedalGUI.gameObject.SetActive (false);
				rightPedalGUI.gameObject.SetActive (false);
				brakePedalGUI.gameObject.transform.position = new Vector3(0.1f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
			} else if (aks == 2) {
				wheel = true;
				brakePedalGUI.gameObject.SetActive (true);
				gasPedalGUI.gameObject.SetActive (true);
				st_aks = st_aksWheel;
				leftPedalGUI.gameObject.SetActive (false);
				rightPedalGUI.gameObject.SetActive (false);
				brakePedalGUI.gameObject.transform.position = new Vector3(0.75f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
			}

		}

		/// <summary>
		/// Immediate-mode GUI: each GUI.Button both draws and returns true in the event where it is
		/// clicked, so the actions run inside OnGUI.
		/// </summary>
		void OnGUI ()
		{
			if (manGUI) {
				// On-foot pause, in the same place as the in-car pause button. It sets timeScale
				// directly, and resuming comes back through "guipause" false to SetPause.
				if (GUI.Button (new Rect (Screen.width - Screen.height * 0.15f, 0, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_pause)) {
					Time.timeScale = 0f;
					manGUI = false;
					Messenger<bool>.Broadcast ("mute", true);
					Messenger<bool>.Broadcast ("guipause", true);
					Messenger<string>.Broadcast ("adsAction", "can show video");
				}
			}
			if (show) {					
				if (wheel) {
					Wheel ();
				}
				if (timer) {
					// Sits just left of the pause button, 0.3 screen heights wide, showing strTime
					// from Update.
					GUI.Box (new Rect(Screen.width - Screen.height * 0.45f, 0, Screen.height * 0.3f, Screen.height * 0.15f), strTime, stlTimer);
				}
				// Toggles advSet, which reveals the exit, lights and control-mode buttons below.
				if (GUI.Button (new Rect (0, 0, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_set)) {
					if (advSet) {
						advSet = false;
					} else { 
						advSet = true;
					}
				}

				// Draws the 2x/4x icon only; the tap is handled in Update through R_Rect, which
				// covers the same rectangle.
				if (GUI.Button (new Rect (Screen.height * 0, Screen.height * 0.2f, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_x2x4)) {

				}

				if (beginJob) {
					// The label comes from the "btnBeginJob" localization key. The click
					// broadcasts "showCarGUI" false, which reaches SetShowGUI and pauses, then
					// sends the job code.
					if (GUI.Button (new Rect (Screen.width - Screen.height * 0.3f, Screen.height * 0.4f, Screen.height * 0.3f, Screen.height * 0.15f),langManager.GetTextValue("btnBeginJob"), stlBeginJob)) {
						Messenger<bool>.Broadcast ("showCarGUI", false);
						Messenger<int>.Broadcast ("beginJob", codeJobs);
						beginJob = false;
					}
				}

				if (GUI.Button (new Rect (Screen.width - Screen.height * 0.15f, 0, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_pause)) {
					PauseOn ();
					Messenger<string>.Broadcast ("adsAction", "can show video");
				}

				// The car is looked up by the "car" tag on each opening; ShowMap reads car's
				// transform every frame while the map is shown.
				if (GUI.Button (new Rect (Screen.width - Screen.height * 0.15f, Screen.height * 0.2f, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_map)) {
					if (showMap) {
						showMap = false;
					} else { 
						car = GameObject.FindGameObjectWithTag ("car").transform;
						showMap = true;
					}
				}

				// Draws the camera icon only; Update sends "changeCam" for taps inside Cam_Rect.
				if (GUI.Button (new Rect (Screen.height * 0.2f, 0, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_cam)) {

				}

				if (showMap) {
					ShowMap ();
				}
				if (advSet) {
					
					// Switches to on-foot mode: pedals hidden, joysticks on, in-car buttons off
					// through show, and man and manGUI set so pausing and resuming take the
					// on-foot path.
					if (GUI.Button (new Rect (Screen.height * 0.2f, Screen.height * 0.2f, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_exit)) { // выход
						advSet = false;
						Messenger.Broadcast ("GetOut");
						LeftJoystick.gameObject.SetActive (true);
						RightJoystick.gameObject.SetActive (true);
						CarGUI (false);
						show = false;
						man = true;
						manGUI = true;

					}
					// b_light starts false, so the icon starts on lights-off and then mirrors each
					// "changeLight" broadcast.
					if (GUI.Button (new Rect (Screen.height * 0.4f, 0, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_light)) { 			// фары	
						Messenger.Broadcast ("changeLight");
						if (b_light) {
							b_light = false;
							st_light = st_lightOff;
						} else {
							b_light = true;
							st_light = st_lightOn;
						}
					}
					// Cycles the mode 0 → 1 → 2 → 0, applies the matching layout and saves the
					// mode one-based. For example, pressing in wheel mode gives aks 0 and stores
					// 1.
					if (GUI.Button (new Rect (Screen.height * 0.4f, Screen.height * 0.2f, Screen.height * 0.15f, Screen.height * 0.15f), string.Empty, st_aks)) { 			// смена управления
						if (aks == 1) {
							aks = 2;
							wheel = true;
						} else if (aks == 0) { 
							wheel = false;
							aks = 1;
						} else if (aks == 2) {
							wheel = false;
							aks = 0;
						}

						// Смена иконки
						if (aks == 0) {
							st_aks = st_aksOff;
							leftPedalGUI.gameObject.SetActive (true);
							rightPedalGUI.gameObject.SetActive (true);
							brakePedalGUI.gameObject.transform.position = new Vector3(0.75f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
						}
						else if (aks == 1) {
							st_aks = st_aksOn;
							leftPedalGUI.gameObject.SetActive (false);
							rightPedalGUI.gameObject.SetActive (false);
							brakePedalGUI.gameObject.transform.position = new Vector3(0.1f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
						} else if (aks == 2) {
							st_aks = st_aksWheel;
							leftPedalGUI.gameObject.SetActive (false);
							rightPedalGUI.gameObject.SetActive (false);
							brakePedalGUI.gameObject.transform.position = new Vector3(0.75f,brakePedalGUI.gameObject.transform.position.y,brakePedalGUI.gameObject.transform.position.z);
						}					
						// Сохранение типа управления.
						ObscuredPrefs.SetInt ("typeControl", aks + 1);
						ObscuredPrefs.Save ();
					}

				}
			}
		}

		/// <summary>
		/// A full-screen backdrop button and the map button both close the map on a tap. The map is
		/// a 0.8-height square, centred horizontally, with its top at 0.1 height. The car icon and
		/// quest marker are then placed by one of two world-to-screen layouts.
		/// </summary>
		void ShowMap(){
			// метка 1024
			
			if( GUI.Button (new Rect(0,0, Screen.width, Screen.height), string.Empty, st_black)){
				showMap = false;
			}
			if( GUI.Button (new Rect(Screen.width*0.5f-Screen.height*0.4f,Screen.height*0.1f,Screen.height*0.8f,Screen.height*0.8f), string.Empty, mapImg)){
				showMap = false;
			}
			if (!map1act) {
				
				// World x from 0 to -widthMap runs from the map's right edge to its left, and
				// world z from 0 to -widthMap runs from top to bottom. With a 1920x1080 screen,
				// widthMap 1024 and the car at (-512, -512), this gives x = 960 + 432 - 432 = 960
				// and y = 108 + 432 = 540, the map centre.
				float x = Screen.width * 0.5f + Screen.height * 0.4f - Screen.height * 0.8f * (-car.position.x / widthMap);
				float y = Screen.height * 0.1f + Screen.height * 0.8f * (-car.position.z / widthMap);

				// Saves and restores GUI.matrix so the rotation to the car's heading applies only
				// to the car icon.
				Matrix4x4 rMatr = GUI.matrix;
				GUIUtility.RotateAroundPivot (car.eulerAngles.y, new Vector2 (x, y));

				GUI.DrawTexture (new Rect (x - Screen.height * 0.02f, y - Screen.height * 0.02f, Screen.height * 0.04f, Screen.height * 0.04f), carTexture);

				GUI.matrix = rMatr;

				if (showQuest) {
					float x2 = Screen.width * 0.5f + Screen.height * 0.4f - Screen.height * 0.8f * (-posQuestX / widthMap);
					float y2 = Screen.height * 0.1f + Screen.height * 0.8f * (-posQuestZ / widthMap);
			
					// The box is raised by its full height, so its bottom centre marks the point.
					GUI.Box (new Rect (x2 - Screen.height * 0.02f, y2 - Screen.height * 0.04f, Screen.height * 0.04f, Screen.height * 0.04f), string.Empty, quest);
				}
			} else {
				// Map 1 puts the world origin at the screen centre, with 500 world units spanning
				// 0.4 heights and z pointing up. On a 1920x1080 screen, a car at (250, -250) is
				// drawn at (1176, 756).
				float x = Screen.width * 0.5f + Screen.height * 0.4f * (car.position.x / 500);
				float y = Screen.height * 0.5f - Screen.height * 0.4f * (car.position.z / 500);



				Matrix4x4 rMatr = GUI.matrix;
				GUIUtility.RotateAroundPivot (car.eulerAngles.y, new Vector2 (x, y));

				GUI.DrawTexture (new Rect (x - Screen.height * 0.02f, y - Screen.height * 0.02f, Screen.height * 0.04f, Screen.height * 0.04f), carTexture);

				GUI.matrix = rMatr;
				if (showQuest) {
					float x2 = Screen.width * 0.5f + Screen.height * 0.4f * (posQuestX / 500);
					float y2 = Screen.height * 0.5f - Screen.height * 0.4f * (posQuestZ / 500);

					GUI.Box (new Rect (x2 - Screen.height * 0.02f, y2 - Screen.height * 0.04f, Screen.height * 0.04f, Screen.height * 0.04f), string.Empty, quest);
				}
			}
		}

		/// <summary>
		/// Places the wheel at the bottom-left, sized from screen width, and resets it. On
		/// 1920x1080, the scale is about 564.7, the rectangle's top-left is about (10.3, 505.3),
		/// and the centre is about (292.6, 292.3) in screen space.
		/// </summary>
		void SteeringWheelInit () // Инициализация руля
		{
			steeringWheelGuiScale = Screen.width / 3.4f;


			steeringWheelIsTouching = false;

			steeringWheelTextureRect = new Rect(steeringWheelXOffset + steeringWheelGuiScale / Screen.width, -steeringWheelYOffset + (Screen.height - steeringWheelGuiScale), steeringWheelGuiScale, steeringWheelGuiScale);

			// The centre's y is flipped back to screen space (y up), so it can be compared with
			// raw touch positions.
			steeringWheelWheelCenter = new Vector2(steeringWheelTextureRect.x + steeringWheelTextureRect.width * 0.5f, Screen.height - steeringWheelTextureRect.y - steeringWheelTextureRect.height * 0.5f);

			steeringWheelsteerAngle = 0;
		}

		/// <summary>
		/// Rotates by the negative angle around the rectangle's centre plus steeringWheelPivotPos,
		/// then restores the matrix so later GUI is not rotated.
		/// </summary>
		void Wheel ()
		{
			
			Matrix4x4 rMatr = GUI.matrix;

			GUIUtility.RotateAroundPivot (-steeringWheelsteerAngle, steeringWheelTextureRect.center + steeringWheelPivotPos); //Поворот руля.

			GUI.DrawTexture (steeringWheelTextureRect, steeringWheelTexture); // Рисуем его;

			GUI.matrix = rMatr;
		}

		/// <summary>
		/// Order per frame: timer text, pedal steering return, touch or keyboard input,
		/// wheel-to-steer mapping, then the "inputCar" broadcast.
		/// </summary>
		void Update ()
		{
			// On the frame the time drops below zero, timer is cleared but the text is still
			// built; for -0.01, both casts give 0 and the text shows "00:00".
			if (timer) {
				if (timeTimer > 0) {
					
					timeTimer -= Time.deltaTime;
					if (timeTimer < 0) {
						timer = false;
					}
				
					int minut = 0;
					int second = 0;
					// The cast applies before the division. For example, 125.4 s gives minut = 2
					// and second = 125 - 120 = 5, so the text is "02:05".
					minut = (int)timeTimer/60;
					string timerMin;
					if (minut < 10)
						timerMin = "0" + minut;
					else
						timerMin = "" + minut;
				
					second = (int)timeTimer - minut*60;
					string timerSec;
					if (second < 10)
						timerSec = "0" + second;
					else
						timerSec = "" + second;
						
					strTime = timerMin + ":" + timerSec;
				}
			}
				
			// After a steering pedal is released, steerInput eases back at 5 per second, and snaps
			// to 0 once it is within plus or minus 0.2. For example, 0.25 at 60 fps becomes about
			// 0.167 and then 0.
			if (centerSteer) {
				if (steerInput*10 < -1f) {
					steerInput += Time.deltaTime * 5f;
				}
				if (steerInput*10 >1f) {
					steerInput -= Time.deltaTime * 5f;
				}
				if ((steerInput*10 > -2)&&(steerInput*10<2)) {
					steerInput = 0f;
				}
			}
			if (!key) {
				foreach (Touch t in Input.touches) {

					Vector2 pos = t.position;
					pos.y = Screen.height-pos.y;
					// Touch y is flipped to GUI space to match R_Rect. Only the Began phase
					// toggles, so a held finger does not keep switching.
					if (show && R_Rect.Contains (pos)) {
						if (t.phase == TouchPhase.Began) {

							Messenger.Broadcast ("change2x");
							if (b_x4) {
								b_x4 = false;
								st_x2x4 = st_x2;
							} else {
								b_x4 = true;
								st_x2x4 = st_x4;

							}
						}
					}
					if (show && Cam_Rect.Contains (pos)) {
						if (t.phase == TouchPhase.Began) {
							Messenger.Broadcast ("changeCam");
						}
					}
				}

				// HitTest takes screen positions. A held gas touch eases motorInput toward 1 by 10
				// * deltaTime of the remaining gap, or toward 0 during a gear change. Brake eases
				// it toward -1. Lifting a finger on either pedal zeroes it. Pressed pedals get
				// alpha 1, and idle ones 0.35.
				for (int i = 0; i < Input.touchCount; i++) {
					if (Input.GetTouch (i).phase != TouchPhase.Canceled) {
						if (gasPedalGUI.HitTest (Input.GetTouch (i).position)) { 			// Касаемся ли мы педали

							if (!changingGear)
								motorInput = Mathf.Lerp (motorInput, 1, Time.deltaTime * 10f);	// Нужно ли нам ехать вперед, если нет, то остановить машину.
							else
								motorInput = Mathf.Lerp (motorInput, 0, Time.deltaTime * 10F);

							gasPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 1f);

						}
					}
					if (Input.GetTouch (i).phase == TouchPhase.Canceled || Input.GetTouch (i).phase == TouchPhase.Ended) { 					// Если перестали касаться
						if (gasPedalGUI.HitTest (Input.GetTouch (i).position)) {
							motorInput = 0;														// Останавливаем машину.
							gasPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
						}
					}

					// These dim checks run for every touch, so with several fingers, the last
					// touch processed decides the pedal's final colour in a frame.
					if (!gasPedalGUI.HitTest (Input.GetTouch (i).position) || brakePedalGUI.HitTest (Input.GetTouch (i).position)) {
						gasPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
					}

					if (Input.GetTouch (i).phase != TouchPhase.Canceled) {
						if (brakePedalGUI.HitTest (Input.GetTouch (i).position)) {
							motorInput = Mathf.Lerp (motorInput, -1, Time.deltaTime * 10f);
							brakePedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 1f);

						}
					}
					if (Input.GetTouch (i).phase == TouchPhase.Canceled || Input.GetTouch (i).phase == TouchPhase.Ended) {
						if (brakePedalGUI.HitTest (Input.GetTouch (i).position)) {
							motorInput = 0;
							brakePedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
						}
					}

					if (gasPedalGUI.HitTest (Input.GetTouch (i).position) || !brakePedalGUI.HitTest (Input.GetTouch (i).position)) {
						brakePedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
					}
					// Steering pedals act only when wheel mode is off. Turning back toward the
					// other side runs at 5 per second, and turning further out at 2.5 per second.
					// Steering stops once steerInput passes plus or minus 1 and can overshoot by
					// one frame's step.
					if (!wheel) {
						if (Input.GetTouch (i).phase != TouchPhase.Canceled) {
							if (leftPedalGUI.HitTest (Input.GetTouch (i).position)) {
								if (steerInput > -1f) { 		// Поворачиваем колеса.
									if (steerInput > 0) {
										steerInput -= Time.deltaTime * 5f; // Если на середине.
									} else {
										steerInput -= Time.deltaTime * 2.5f;	// Если в бок.
									}
								}
								centerSteer = false;

								leftPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 1f);

							}
						}
						if (Input.GetTouch (i).phase == TouchPhase.Canceled || Input.GetTouch (i).phase == TouchPhase.Ended) {
							if (leftPedalGUI.HitTest (Input.GetTouch (i).position)) {
								centerSteer = true;
								leftPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
							}
						}

						if (rightPedalGUI.HitTest (Input.GetTouch (i).position) || !leftPedalGUI.HitTest (Input.GetTouch (i).position)) {
							leftPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
						}

						if (Input.GetTouch (i).phase != TouchPhase.Canceled) {
							if (rightPedalGUI.HitTest (Input.GetTouch (i).position)) {
								if (steerInput < 1f) { 		// Поворачиваем колеса.
									if (steerInput < 0) {
										steerInput += Time.deltaTime * 5f; // Если на середине.
									} else {
										steerInput += Time.deltaTime * 2.5f;	// Если в бок.
									}
								}
								centerSteer = false;
								rightPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 1f);

							}
						}
						if (Input.GetTouch (i).phase == TouchPhase.Canceled || Input.GetTouch (i).phase == TouchPhase.Ended) {
							if (rightPedalGUI.HitTest (Input.GetTouch (i).position)) {
								centerSteer = true;
								rightPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
							}
						}
						if (!rightPedalGUI.HitTest (Input.GetTouch (i).position) || leftPedalGUI.HitTest (Input.GetTouch (i).position)) {
							rightPedalGUI.color = new Color (0.5f, 0.5f, 0.5f, 0.35f);
						}
					}

				}

				// After the pedal loop, tilt replaces steerInput in mode 1, and mode 2 updates the
				// wheel angle.
				if (aks == 1) // Акселерометр
					Akselerometr_Input ();
				else if (aks == 2) // Руль
					SteeringWheelControlling ();
			} else {
				KeyboardControlling ();
			}
			// A left turn (positive angle) gives a negative value; with a maximum of 180, an angle
			// of 90 gives -0.5.
			if (wheel)
				steerInput = (-steeringWheelsteerAngle) / (steeringWheelMaximumsteerAngle);

			// Update keeps running with timeScale 0, so this is sent every frame, even while
			// paused.
			Messenger<float, float, bool>.Broadcast ("inputCar", motorInput, steerInput, handBrake);
		}

		/// <summary>
		/// During a gear change, only zero or negative throttle gets through. Steering eases toward
		/// the Horizontal axis by 10 * deltaTime of the gap.
		/// </summary>
		void KeyboardControlling ()	   // Управление с компьютера
		{
			if (!changingGear) {
				motorInput = Input.GetAxis ("Vertical");
			} else {
				motorInput = Mathf.Clamp (Input.GetAxis ("Vertical"), -1, 0);
			}

			if (Mathf.Abs (Input.GetAxis ("Horizontal")) > 0.05f) {
		
				steerInput = Mathf.Lerp (steerInput, Input.GetAxis ("Horizontal"), Time.deltaTime * 10f);
			}else{
				steerInput = Mathf.Lerp (steerInput, Input.GetAxis ("Horizontal"), Time.deltaTime * 10f);
			}
	
			// handBrake is written only here, so in touch mode it keeps its last value, false by
			// default.
			handBrake = Input.GetButton ("Jump");
		}

		/// <summary>
		/// Tilt x in [0, 0.66) gives x * 1.5 (0.4 gives 0.6), and x of 0.66 or more gives 1.
		/// Negative tilt mirrors this, down to -1 at -0.66 or less.
		/// </summary>
		void Akselerometr_Input () // Управление при акселерометре
		{
			// Определяем степень поворота руля от -1(максимально влево) до 1 (максимально вправо)
			if ((Input.acceleration.x < 0.66f) & (Input.acceleration.x >= 0.0f)) {
				steerInput = (Input.acceleration.x * 1.5f);
			} else if (Input.acceleration.x > 0.0f) {
				steerInput = 1.0f;
			} else if ((Input.acceleration.x > -0.66f) & (Input.acceleration.x < 0.0f)) {
				steerInput = (Input.acceleration.x * 1.5f);
			} else if (Input.acceleration.x < 0.0f) {
				steerInput = -1.0f;
			}
		}
	} 
}
