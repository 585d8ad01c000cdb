/*
 * Runs the whole main menu of a driving game through Unity's immediate-mode OnGUI. A set of
 * boolean screen flags decides which panels draw each frame, and button handlers flip those flags
 * to move between the start, car, level, settings, roulette, daily-bonus, coin-shop and exit
 * screens. Start loads settings and saved progress from ObscuredPrefs, spawns the selected car,
 * scales the listed styles' fonts once, and sets up audio and the daily-bonus reminder. Update
 * handles Escape with the same flag changes, animates the roulette and re-checks the daily-bonus
 * timers every frame. Coins, tickets, unlocked cars and upgrade levels are saved right after they
 * change, while purchases, ads, sign-in and camera changes go out as Messenger broadcasts and come
 * back through the listeners registered in OnEnable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;
namespace SmartLocalization
{
    /// <summary>
    /// Keeps all menu state in fields and relies on Unity calling Start once and then Update and
    /// OnGUI every frame. OnEnable and OnDisable pair the Messenger subscriptions, so a disabled
    /// menu gets no events.
    /// </summary>
    public class menuGUI : MonoBehaviour
    {
        /// <summary>
        /// Store address handed to the rate-us popup in ExitGameScreen. This class only passes it
        /// through to AndroidRateUsPopUp.Create.
        /// </summary>
        private string rateUrl = "market://details?id=YOUR_APP_ID";
        /// <summary>
        /// Image attached to the share intent that the start screen's share button sends.
        /// </summary>
        public Texture2D shareTexture;
        List<SmartCultureInfo> availableLanguages;
        /// <summary>
        /// Cached LanguageManager.Instance. Every visible label is looked up through it by key, so
        /// GetSettings must set it before the first OnGUI call, which Start ensures.
        /// </summary>
        private LanguageManager langManager;
        /// <summary>
        /// Car prefabs in slot order. Slot n (1-based, the form used by numberCar, selectedCar and
        /// the carOpenN, carSpeedN, carPowerN and carBrakeN keys) is cars[n - 1].
        /// </summary>
        public GameObject[] cars;
        /// <summary>
        /// Purchase price per car slot, indexed by numberCar - 1. Slot 1 costs 0, and Start marks
        /// it unlocked anyway before it is ever shown.
        /// </summary>
        ObscuredInt[] pricaCar = { 0, 40000, 60000, 55000, 45000, 50000, 45000, 75000, 85000, 200000 };
        /// <summary>
        /// Language codes cycled by the settings language button. counLang is a 1-based position in
        /// this array, so position 1 is en and position 7 is fr.
        /// </summary>
        string[] nameLang = { "en", "ru", "de", "ja", "it", "id", "fr" };
        /// <summary>
        /// Audio sources created as child objects by SoundInst. Each one is paired with the public
        /// clip declared right after it, and SoundPlay and the music toggle use them.
        /// </summary>
        AudioSource clickSound;
        public AudioClip clickClip;
        AudioSource winSound;
        public AudioClip winClip;
        AudioSource rotSound;
        public AudioClip rotClip;
        AudioSource musicSound;
        public AudioClip musicClip;
        /// <summary>
        /// Styles assigned in the Inspector. SetFontSize multiplies the font size of most of them
        /// once at startup, so the sizes set in the Inspector are the sizes used on a screen 480
        /// pixels wide or narrower.
        /// </summary>
        public GUIStyle stlChoseCam;
        public GUIStyle stlPlaneBlack;
        public GUIStyle stlMany;
        public GUIStyle stlBuyMany;
        public GUIStyle stlBuyManyBack;
        public GUIStyle stlStart;
        public GUIStyle stlManyImg;
        public GUIStyle stlLogo;
        public GUIStyle stlButtonBack;
        public GUIStyle stlButtonStart;
        public GUIStyle stlChoseLevel;
        public GUIStyle stlMap1Img;
        public GUIStyle stlMap2Img;
        public GUIStyle stlMap1Txt;
        public GUIStyle stlMap2Txt;
        public GUIStyle stlSetting;
        public GUIStyle stlRuletka;
        public GUIStyle stlLeftButton;
        public GUIStyle stlRightButton;
        public GUIStyle stlManyLight;
        public GUIStyle stlManyNoLight;
        public GUIStyle strBuyManyPlane1;
        public GUIStyle strBuyManyPlane2;
        public GUIStyle strBuyManyPlane3;
        public GUIStyle strBuyManyPlane4;
        public GUIStyle strBuyManyPlane5;
        public GUIStyle strBuyManyPlane6;
        public GUIStyle stlPriceCar;
        public GUIStyle strCarParametrs;
        public GUIStyle strSlash;
        public GUIStyle stlUpgradeSpeed;
        public GUIStyle stlUpgradeEngine;
        public GUIStyle stlUpgradeBrake;
        public GUIStyle stlButtonUpdate;
        public GUIStyle stlButtonUpdateMax;
        public GUIStyle stlButtonUpdatePrice;
        public GUIStyle stlLightFon;
        public GUIStyle stlBlackFon;
        public GUIStyle stlSettingName;
        public GUIStyle stlSettingSmallName;
        public GUIStyle stlDailyBonus;
        public GUIStyle stlOn;
        public GUIStyle stlOff;
        public GUIStyle stlButtonUpgrade;
        public GUIStyle stlFreeManyLogo;
        public GUIStyle stlJelPar;
        public GUIStyle stlBlackPar;
        public GUIStyle stlFreeManyAbout;
        /// <summary>
        /// stlMusic, stlSound, stlBloom and stlShadows each point at either stlOn or stlOff to show
        /// a toggle's state. Start and GetSettings choose them, and SettingScreen swaps them
        /// whenever the matching flag flips.
        /// </summary>
        GUIStyle stlMusic;
        GUIStyle stlSound;
        public GUIStyle stlRuletkaName;
        public GUIStyle stlBuyBilet;
        public GUIStyle stlBuyBiletName;
        public GUIStyle stlBuyBiletNameGreen;
        public GUIStyle stlEmpty;
        public GUIStyle stlGetFree;
        public GUIStyle stlRuletkaFon1;
        public GUIStyle stlRuletkaFon2;
        public GUIStyle stlRuletkaFon3;
        public GUIStyle stlRuletkaFon4;
        public GUIStyle stlRuletkaFon5;
        public GUIStyle stlRuletkaMany;
        public GUIStyle stlRuletkaCar;
        public GUIStyle stlRuletkaTicket;
        public GUIStyle stlGL;
        public GUIStyle stlRuletkaManyText;
        public GUIStyle stlRuletkaCarText;
        public GUIStyle stlButtonSeeAds;
        public GUIStyle stlButtonChoseSet;
        public GUIStyle stlRealyExit;
        public GUIStyle stlNo;
        public GUIStyle stlYes;
        public GUIStyle strBuyManyImg;
        public GUIStyle strBuyManyImg500;
        public GUIStyle strBuyManyImg150;
        public GUIStyle strBuyManyImg75;
        public GUIStyle strBuyManyImg25;
        public GUIStyle strNowPrice;
        public GUIStyle strSalePrice;
        public GUIStyle stlBuyPrice;
        public GUIStyle stlBonusMany;
        public GUIStyle stlGetBonus;
        public GUIStyle stlDailyBonusFon;
        public GUIStyle stlDailyBonusImg;
        public GUIStyle stlDailyBonusFonStart;
        public GUIStyle stlArrowRoulete;
        public GUIStyle stlWowDaily;
        public GUIStyle stlRuletkaZakl;
        public GUIStyle stlWelcom;
        public GUIStyle stlNamePlayer;
        public GUIStyle stlSaveLoad;
        GUIStyle stlBloom;
        GUIStyle stlShadows;
        public GUIStyle stlBonusGameStartScreen;
        public GUIStyle stlShareStartScreen;
        public GUIStyle stlRouletePlane;
        /// <summary>
        /// Chooses the coin-shop tab: true shows the paid packs, false shows the watch-an-ad panel.
        /// It goes back to true whenever the shop closes, by its back button or by Escape.
        /// </summary>
        bool paidCoins = true;
        private bool bloom;
        private bool shadows;
        /// <summary>
        /// Screen flags. More than one can be true at once, and OnGUI draws every screen whose flag
        /// is set, so each change clears the old flag as it sets the new one. The start screen is
        /// the first one shown.
        /// </summary>
        private bool startScreen = true;
        private bool carScreen;
        private bool levelScreen;
        private bool ruletkaScreen;
        /// <summary>
        /// The coin shop overlays whichever screen opened it. The opener's flag is cleared and its
        /// number is stored in nowScreen, so closing the shop can turn the same screen back on.
        /// </summary>
        private bool buyManyScreen;
        private bool upgradeScreen;
        private bool settingsScreen;
        private bool dailyBonusScreen;
        private bool exitGameScreen;
        /// <summary>
        /// Set when a car purchase or upgrade fails for lack of coins. It draws a yes/no dialog
        /// over the car screen until answered, or until the player browses to another car or
        /// leaves.
        /// </summary>
        private bool goToBuyMany;
        bool loadScreen;
        /// <summary>
        /// Return target for the coin shop: 1 start, 2 car, 3 level, 4 roulette, 5 settings, 6
        /// daily bonus. Both the shop's back button and Escape switch on this value.
        /// </summary>
        int nowScreen;
        public Transform respawn;
        /// <summary>
        /// Coin balance shown in the top bar. GetMany overwrites this starting value in Start with
        /// the saved Many key, or 0 on first run.
        /// </summary>
        ObscuredInt many = 1750000;
        /// <summary>
        /// Set by the videoReady message. It gates the free-coins tab and card in the shop, and is
        /// cleared here as soon as a video is requested.
        /// </summary>
        bool canShowVideo;
        /// <summary>
        /// Set to cars.Length in Start. The car arrows wrap numberCar within 1..amountCar.
        /// </summary>
        int amountCar = 1;
        /// <summary>
        /// Slot shown on the car screen, 1-based. It may point at a locked car while browsing;
        /// selectedCar and the selectedCar key hold the last slot saved as selected.
        /// </summary>
        int numberCar = 1;
        /// <summary>
        /// Whether the shown slot is unlocked, read from carOpenN in GetCar and set by a purchase.
        /// It picks between the Next/Upgrade buttons and the Buy button with its price.
        /// </summary>
        ObscuredBool carOpen = true;
        int selectedCar = 1;
        /// <summary>
        /// Fractions used as the fill width of the three stat bars. SetCoofCar recomputes them from
        /// the car's base stats and upgrade levels.
        /// </summary>
        float coofSpeed = 0.5f;
        float coofPower = 0.5f;
        float coofBrake = 0.5f;
        /// <summary>
        /// Left edges, in pixels, of the six roulette tiles. They start 0.2 of the screen width
        /// apart from 0 to Screen.width. While the wheel spins, Update moves them left and snaps
        /// all six back to multiples of 0.2 width whenever one scrolls off.
        /// </summary>
        float w1;
        float w2;
        float w3;
        float w4;
        float w5;
        float w6;
        /// <summary>
        /// True while the roulette animates. It hides the back and spin buttons, so a spin cannot
        /// be started twice or left midway by those buttons.
        /// </summary>
        bool rotRoulete;
        /// <summary>
        /// Base stats read from the spawned car's RCCCarControllerV2 and truncated to int.
        /// SetCoofCar uses them only to size the bars.
        /// </summary>
        ObscuredInt carSpeed = 0;
        ObscuredInt carPower = 0;
        ObscuredInt carBrake = 0;
        /// <summary>
        /// Upgrade levels 0..3 per stat for the shown car. They are stored under carSpeedN,
        /// carPowerN and carBrakeN, where N is the slot.
        /// </summary>
        ObscuredInt carSpeedUpgrade = 0;
        ObscuredInt carPowerUpgrade = 0;
        ObscuredInt carBrakeUpgrade = 0;
        /// <summary>
        /// Base cost of one upgrade step. The next step of a stat costs (level + 1) times this
        /// value.
        /// </summary>
        ObscuredInt upgradePrice = 1000;
        bool sound = true;
        bool music = true;
        string lang = "en";
        /// <summary>
        /// Quality choice 1 low, 2 normal, 3 high. GetSettings and SetSettings map it to Unity
        /// quality level indices 0, 2 and 5.
        /// </summary>
        int quality = 2;
        /// <summary>
        /// Control scheme 1..3, cycled by the settings button and saved under typeControl by
        /// SetSettings.
        /// </summary>
        int typeControl = 1;
        /// <summary>
        /// Starting captions that GetSettings replaces with localized text before any screen draws
        /// them.
        /// </summary>
        string qualityName = "СРЕДНИЕ";
        string controlName = "СТРЕЛКИ";
        /// <summary>
        /// 1-based index into nameLang used by the language button. It starts at 1 and is not read
        /// back from the saved lang, except that the button forces position 2 when lang is ru.
        /// </summary>
        int counLang = 1;
        /// <summary>
        /// Launch counter kept in the startGame key. The exit dialog asks the like and rate
        /// questions only from the fifth launch on.
        /// </summary>
        int countStartGame;
        /// <summary>
        /// Coins added per watched ad by ManyPlus, also shown at the end of the free-coins text.
        /// </summary>
        ObscuredInt freeMany = 2000;
        /// <summary>
        /// Roulette tickets; each spin spends one. GetMany overwrites it from the ticket key, which
        /// defaults to 1.
        /// </summary>
        public ObscuredInt ticket = 1;
        /// <summary>
        /// randomGift counts the tile wraps left in the current spin. randomGiftStart keeps the
        /// drawn value, used for the speed ratio and for choosing the prize in GetGift.
        /// </summary>
        ObscuredInt randomGift = 0;
        ObscuredInt randomGiftStart = 0;
        /// <summary>
        /// Current roulette scroll speed in pixels per second. Each spin resets it to coofRotStart,
        /// and Update lowers it as the wraps run out.
        /// </summary>
        float coofRot = 900;
        float coofRotStart = 3000;
        /// <summary>
        /// Font multiplier that ScaleFontSize picks from the screen width.
        /// </summary>
        float coofSizeFont = 1;
        /// <summary>
        /// Scene name loaded by launchLevel. The map buttons set it just before calling Loading.
        /// </summary>
        string nameLevel = string.Empty;
        /// <summary>
        /// Exit dialog stages: likeGame switches the dialog to the like-the-game question, and
        /// rateGame hides the dialog once the rate popup is open. The Answer flags are the saved
        /// answers; the like question can appear only while both are true.
        /// </summary>
        bool likeGame;
        bool rateGame;
        bool AnswerLikeGame = true;
        bool AnswerRateGame = true;
        /// <summary>
        /// timeLastVisit anchors the daily-bonus streak and is saved as text under the time key.
        /// nowTime is refreshed from the clock each time it is compared.
        /// </summary>
        DateTime timeLastVisit;
        DateTime nowTime;
        /// <summary>
        /// Countdown texts for the three day cards, rebuilt every frame by ControlTime.
        /// </summary>
        string timer1;
        string timer2;
        string timer3;
        /// <summary>
        /// Streak day, 1-based, saved under countBonusDaily. It picks the reward table shown in
        /// DayliBonusScreen and the reward paid on a claim.
        /// </summary>
        ObscuredInt countBonusDaily = 0;
        /// <summary>
        /// True while the bonus can be claimed, which is from 24 up to 48 hours after
        /// timeLastVisit. ControlTime recomputes it every frame.
        /// </summary>
        ObscuredBool getBonus = false;
        /// <summary>
        /// True while the car's inner camera renders instead of the main camera. SetActiveCam
        /// toggles it.
        /// </summary>
        bool innerCam;
        /// <summary>
        /// The car instance spawned at respawn. Each GetCar call replaces it, and SetActiveCam
        /// reads its inner camera.
        /// </summary>
        GameObject carNow;
        string namePlayer = "PLAYER";
        /// <summary>
        /// Sign-in state and display name, supplied by the Connect message. When connected, the
        /// start screen shows the name and the settings screen shows the load button.
        /// </summary>
        bool connected = false;
        /// <summary>
        /// Listener for the Connect message. It only stores the values, and OnGUI shows them on its
        /// next pass.
        /// </summary>
        private void ManagerConnect(bool i, string nP)
        {
            connected = i;
            namePlayer = nP;
        }
        /// <summary>
        /// Sets up the streak anchor and the local reminder. On first run it saves the current time
        /// and day 1; later runs parse the saved time with the same format string used to write it,
        /// so the two strings must stay identical. It cancels any earlier reminders and schedules
        /// one for 24 hours after timeLastVisit, or for 72 hours after it if that moment has
        /// passed. It needs langManager, so Start calls it after GetSettings.
        /// </summary>
        void InstDailyBonus()
        {
            if (!ObscuredPrefs.HasKey("time"))
            {
                ObscuredPrefs.SetString("time", System.DateTime.Now.ToString("yyyy-M-dd HH:mm:ss"));
                ObscuredPrefs.SetInt("countBonusDaily", 1);
                ObscuredPrefs.Save();
                timeLastVisit = DateTime.Now;
            }
            else
            {
                timeLastVisit = DateTime.ParseExact(ObscuredPrefs.GetString("time"), "yyyy-M-dd HH:mm:ss", null);
            }
            // Read after both branches so either path takes the stored value; on first run this is
            // the 1 just written.
            countBonusDaily = ObscuredPrefs.GetInt("countBonusDaily");

            SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
            nowTime = DateTime.Now;
            // Example: with the anchor at 10:00 and now 16:00 the same day, the target is 10:00
            // tomorrow, 18 hours or 64800 seconds away. If the anchor is already 30 hours old, the
            // target moves two more days on to 72 hours after the anchor, which is 42 hours from
            // now.
            DateTime nextNot = timeLastVisit + TimeSpan.FromDays(1);
            TimeSpan difTimeNot = nextNot - nowTime;
            if (difTimeNot.TotalSeconds > 0)
            {
                SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification("4x4 RUS SUVs 2", langManager.GetTextValue("txtDayliBunusReady"), (int)difTimeNot.TotalSeconds);
            }
            else
            {
                nextNot = nextNot + TimeSpan.FromDays(2);
                difTimeNot = nextNot - nowTime;
                SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification("4x4 RUS SUVs 2", "This is local notification", (int)difTimeNot.TotalSeconds);

            }
        }

        /// <summary>
        /// Runs every frame from Update and compares the clock with timeLastVisit. More than 48
        /// hours restarts the streak at day 1, anchored to now and saved. From 24 up to 48 hours
        /// opens the claim, and under 24 hours keeps it closed. It then formats the time left until
        /// the anchor plus one, two and three days for the three cards.
        /// </summary>
        void ControlTime()
        {
            nowTime = DateTime.Now;
            TimeSpan dif = nowTime - timeLastVisit;

            // Example: anchor Monday 10:00. At Tuesday 09:00 (23 h) nothing can be claimed; at
            // Tuesday 11:00 (25 h) getBonus becomes true; at Wednesday 11:00 (49 h) the streak
            // resets to day 1 with the anchor at Wednesday 11:00. A difference of exactly 48 hours
            // matches no branch and leaves getBonus as it was.
            if (dif.TotalSeconds > 60 * 60 * 48)
            {
                ObscuredPrefs.SetString("time", System.DateTime.Now.ToString("yyyy-M-dd HH:mm:ss"));
                ObscuredPrefs.SetInt("countBonusDaily", 1);
                ObscuredPrefs.Save();
                timeLastVisit = DateTime.Now;
                countBonusDaily = 1;
                getBonus = false;
            }
            else
            {
                if (dif.TotalSeconds < (60 * 60 * 24))
                {
                    getBonus = false;
                }
                else
                {
                    if ((dif.TotalSeconds >= (60 * 60 * 24)) && (dif.TotalSeconds < (60 * 60 * 48)))
                    {
                        getBonus = true;
                    }
                }
            }

            // Only the Hours, Minutes and Seconds parts are joined, without zero padding, so 1 h 5
            // min 3 s shows as 1:5:3. The other two timers add Days times 24 to the hours because
            // their targets can lie more than a day ahead. Once the first target has passed, this
            // span is negative, but from then until 48 hours getBonus is true and the claim button
            // covers timer1.
            DateTime nextNot = timeLastVisit + TimeSpan.FromDays(1);
            TimeSpan difTimeNot = nextNot - nowTime;
            timer1 = difTimeNot.Hours + ":" + difTimeNot.Minutes + ":" + difTimeNot.Seconds;

            DateTime nextNot2 = nextNot + TimeSpan.FromDays(1);
            TimeSpan difTimeNot2 = nextNot2 - nowTime;
            timer2 = (difTimeNot2.Days * 24 + difTimeNot2.Hours) + ":" + difTimeNot2.Minutes + ":" + difTimeNot2.Seconds;


            DateTime nextNot3 = nextNot2 + TimeSpan.FromDays(1);
            TimeSpan difTimeNot3 = nextNot3 - nowTime;
            timer3 = (difTimeNot3.Days * 24 + difTimeNot3.Hours) + ":" + difTimeNot3.Minutes + ":" + difTimeNot3.Seconds;

        }
        /// <summary>
        /// Scales each listed style once. ScaleFontSize multiplies the current size, so calling
        /// this a second time would scale the fonts again. Styles left off the list, such as
        /// stlPlaneBlack, stlOn and stlOff, keep their Inspector size.
        /// </summary>
        void SetFontSize()
        {
            ScaleFontSize(stlMany);
            ScaleFontSize(stlBuyMany);
            ScaleFontSize(stlBuyManyBack);
            ScaleFontSize(stlStart);
            ScaleFontSize(stlManyImg);
            ScaleFontSize(stlLogo);
            ScaleFontSize(stlButtonBack);
            ScaleFontSize(stlButtonStart);
            ScaleFontSize(stlChoseLevel);
            ScaleFontSize(stlMap1Img);
            ScaleFontSize(stlMap2Img);
            ScaleFontSize(stlMap1Txt);
            ScaleFontSize(stlMap2Txt);
            ScaleFontSize(stlSetting);
            ScaleFontSize(stlRuletka);
            ScaleFontSize(stlLeftButton);
            ScaleFontSize(stlRightButton);
            ScaleFontSize(stlManyLight);
            ScaleFontSize(stlManyNoLight);
            ScaleFontSize(strBuyManyPlane1);
            ScaleFontSize(strBuyManyPlane2);
            ScaleFontSize(strBuyManyPlane3);
            ScaleFontSize(strBuyManyPlane4);
            ScaleFontSize(strBuyManyPlane5);
            ScaleFontSize(strBuyManyPlane6);
            ScaleFontSize(stlPriceCar);
            ScaleFontSize(strCarParametrs);
            ScaleFontSize(strSlash);
            ScaleFontSize(stlUpgradeSpeed);
            ScaleFontSize(stlUpgradeEngine);
            ScaleFontSize(stlUpgradeBrake);
            ScaleFontSize(stlButtonUpdate);
            ScaleFontSize(stlButtonUpdateMax);
            ScaleFontSize(stlButtonUpdatePrice);
            ScaleFontSize(stlLightFon);
            ScaleFontSize(stlBlackFon);
            ScaleFontSize(stlSettingName);
            ScaleFontSize(stlSettingSmallName);
            ScaleFontSize(stlDailyBonus);
            ScaleFontSize(stlButtonUpgrade);
            ScaleFontSize(stlJelPar);
            ScaleFontSize(stlFreeManyAbout);
            ScaleFontSize(stlRuletkaName);
            ScaleFontSize(stlBuyBilet);
            ScaleFontSize(stlBuyBiletName);
            ScaleFontSize(stlBuyBiletNameGreen);
            ScaleFontSize(stlEmpty);
            ScaleFontSize(stlRuletkaMany);
            ScaleFontSize(stlRuletkaCar);
            ScaleFontSize(stlRuletkaTicket);
            ScaleFontSize(stlGL);
            ScaleFontSize(stlRuletkaManyText);
            ScaleFontSize(stlRuletkaCarText);
            ScaleFontSize(stlButtonSeeAds);
            ScaleFontSize(stlButtonChoseSet);
            ScaleFontSize(stlRealyExit);
            ScaleFontSize(stlYes);
            ScaleFontSize(stlNo);
            ScaleFontSize(strNowPrice);
            ScaleFontSize(strSalePrice);
            ScaleFontSize(stlBuyPrice);
            ScaleFontSize(stlBonusMany);
            ScaleFontSize(stlGetBonus);
            ScaleFontSize(stlChoseCam);
            ScaleFontSize(stlBonusGameStartScreen);
            ScaleFontSize(stlShareStartScreen);
            ScaleFontSize(stlWelcom);
            ScaleFontSize(stlNamePlayer);
            ScaleFontSize(stlSaveLoad);
            ScaleFontSize(stlGetFree);
        }
        /// <summary>
        /// Picks a multiplier from the screen width in steps and multiplies the style's font size,
        /// truncating to int. Example: a width of 1080 falls in the band up to 1136, giving 2, so a
        /// 14-point style becomes 28; 1920 gives 2.6, so 14 becomes 36.
        /// </summary>
        void ScaleFontSize(GUIStyle stl)
        {
            int w = Screen.width;
            // Provisional value from integer division. Every width up to 100000 is overwritten by
            // the bands below.
            coofSizeFont = w / 480;
            if (w <= 480)
            {
                coofSizeFont = 1;
            }
            else
            {
                if (w <= 800)
                {
                    coofSizeFont = 1.4f;
                }
                else
                {
                    if (w <= 854)
                    {
                        coofSizeFont = 1.4f;
                    }
                    else
                    {
                        if (w <= 960)
                        {
                            coofSizeFont = 1.8f;
                        }
                        else
                        {
                            if (w <= 1024)
                            {
                                coofSizeFont = 2f;
                            }
                            else
                            {
                                if (w <= 1136)
                                {
                                    coofSizeFont = 2f;
                                }
                                else
                                {
                                    if (w <= 1280)
                                    {
                                        coofSizeFont = 2.2f;
                                    }
                                    else
                                    {
                                        if (w <= 1920)
                                        {
                                            coofSizeFont = 2.6f;
                                        }
                                        else
                                        {
                                            if (w <= 2560)
                                            {
                                                coofSizeFont = 3f;
                                            }
                                            else
                                            {
                                                if (w <= 100000)
                                                {
                                                    coofSizeFont = 3.6f;
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The product is truncated: 15 * 1.4 = 21 stays 21, but 13 * 1.4 = 18.2 becomes 18. A
            // style with size 0, which means the font's default size, stays 0.
            stl.fontSize = (int)(stl.fontSize * coofSizeFont);
        }
        /// <summary>
        /// Mirrors OnEnable, so the Messenger holds no handlers of this menu once it is disabled or
        /// destroyed.
        /// </summary>
        void OnDisable()
        {
            Messenger<bool>.RemoveListener("videoReady", ReadyVideo);
            Messenger.RemoveListener("ididSowVideo", ManyPlus);
            Messenger.RemoveListener("GetMany", GetMany);
            Messenger<bool, string>.RemoveListener("Connect", ManagerConnect);
        }
        /// <summary>
        /// videoReady reports whether an ad can be shown, ididSowVideo rewards a watched ad,
        /// GetMany reloads coins and tickets from storage, and Connect carries the sign-in result
        /// and name.
        /// </summary>
        void OnEnable()
        {
            Messenger<bool>.AddListener("videoReady", ReadyVideo);
            Messenger.AddListener("ididSowVideo", ManyPlus);
            Messenger.AddListener("GetMany", GetMany);
            Messenger<bool, string>.AddListener("Connect", ManagerConnect);
        }
        /// <summary>
        /// Rewards a watched ad: it adds freeMany to the saved balance, or starts the balance at
        /// freeMany if none exists, saves, then calls GetMany so many and ticket match storage.
        /// Example: a saved 5000 becomes 7000.
        /// </summary>
        void ManyPlus()
        {
            if (!ObscuredPrefs.HasKey("Many"))
            {
                ObscuredPrefs.SetInt("Many", freeMany);
                many = freeMany;
            }
            else
            {
                many = ObscuredPrefs.GetInt("Many") + freeMany;
                ObscuredPrefs.SetInt("Many", many);
            }
            ObscuredPrefs.Save();
            GetMany();
        }
        void ReadyVideo(bool ready)
        {
            canShowVideo = ready;
        }
        /// <summary>
        /// The order matters. GetSettings runs first because it sets langManager and the sound and
        /// music flags that the toggle styles and SoundInst use, and InstDailyBonus also needs
        /// langManager. Time.timeScale is set to 1 because the roulette moves by Time.deltaTime,
        /// which is zero at a time scale of 0.
        /// </summary>
        void Start()
        {
            GetSettings();
            Time.timeScale = 1;
            // Both answers default to true on first run, which keeps the like/rate prompt possible
            // until the player answers it.
            if (!ObscuredPrefs.HasKey("AnswerLikeGame"))
            {
                ObscuredPrefs.SetBool("AnswerLikeGame", true);
                ObscuredPrefs.Save();
                AnswerLikeGame = true;
            }
            else
            {
                AnswerLikeGame = ObscuredPrefs.GetBool("AnswerLikeGame");
            }
            if (!ObscuredPrefs.HasKey("AnswerRateGame"))
            {
                ObscuredPrefs.SetBool("AnswerRateGame", true);
                ObscuredPrefs.Save();
                AnswerRateGame = true;
            }
            else
            {
                AnswerRateGame = ObscuredPrefs.GetBool("AnswerRateGame");
            }

            // Counts launches: the first stores 1, and each later one adds 1 and saves. Example:
            // the fifth start stores 5, the first value to pass the countStartGame <= 4 check in
            // ExitGameScreen.
            if (!ObscuredPrefs.HasKey("startGame"))
            {
                ObscuredPrefs.SetInt("startGame", 1);
                ObscuredPrefs.Save();
                countStartGame = 1;
            }
            else
            {
                countStartGame = ObscuredPrefs.GetInt("startGame");
                countStartGame++;
                ObscuredPrefs.SetInt("startGame", countStartGame);
                ObscuredPrefs.Save();
            }
            // Slot 1 is always unlocked, and this write comes before GetCar reads carOpen1.
            ObscuredPrefs.SetBool("carOpen1", true);
            GetMany();
            // The car arrows wrap within 1..amountCar, so this must match the prefab count.
            amountCar = cars.Length;
            // selectedCar defaults to slot 1. numberCar starts at the saved selection, so the
            // first car spawned is the last one selected.
            if (!ObscuredPrefs.HasKey("selectedCar"))
            {
                ObscuredPrefs.SetInt("selectedCar", 1);
                ObscuredPrefs.Save();
                selectedCar = 1;
            }
            else
            {
                selectedCar = ObscuredPrefs.GetInt("selectedCar");
            }
            numberCar = selectedCar;
            GetCar(selectedCar);
            // Done once here; running SetFontSize again would multiply the font sizes a second
            // time.
            SetFontSize();

            if (music)
            {
                stlMusic = stlOn;
            }
            else
            {
                stlMusic = stlOff;
            }
            if (sound)
            {
                stlSound = stlOn;
            }
            else
            {
                stlSound = stlOff;
            }

            // SoundInst creates the sources that SoundPlay and the music toggle use, so no click
            // can be handled before it. Unity runs OnGUI only after Start, so the order holds.
            SoundInst();
            InstDailyBonus();
        }
        /// <summary>
        /// Loads every setting, writing defaults for missing keys, and applies them: language to
        /// LanguageManager, the quality level, the shadow type of every light tagged dl, and the
        /// enabled state of every BloomOptimized effect. It also refreshes the localized quality
        /// and control captions. Start calls it, and so does the start screen's settings button, so
        /// unsaved toggles are reset to the saved values each time settings opens.
        /// </summary>
        void GetSettings()
        {
            if (!ObscuredPrefs.HasKey("sound"))
            {
                ObscuredPrefs.SetBool("sound", true);
                sound = true;
            }
            else
            {
                sound = ObscuredPrefs.GetBool("sound");
            }
            if (!ObscuredPrefs.HasKey("music"))
            {
                ObscuredPrefs.SetBool("music", true);
                music = true;
            }
            else
            {
                music = ObscuredPrefs.GetBool("music");
            }
            // On first run the language comes from the device: Russian, Ukrainian and Belarusian
            // map to ru; French, German, Indonesian, Japanese and Italian map to their codes;
            // anything else maps to en. The result is saved, so later runs skip this detection.
            if (!ObscuredPrefs.HasKey("lang"))
            {
                lang = "ru";

                // Application.systemLanguage is an enum, so ToString gives names such as Russian,
                // which are compared here.
                string systemLang = Application.systemLanguage.ToString();
                if (systemLang == "Ukrainian" || systemLang == "Russian" || systemLang == "Belarusian")
                {
                    lang = "ru";
                }
                else
                {
                    if (systemLang == "French")
                    {
                        lang = "fr";
                    }
                    else
                    {
                        if (systemLang == "German")
                        {
                            lang = "de";
                        }
                        else
                        {
                            if (systemLang == "Indonesian")
                            {
                                lang = "id";
                            }
                            else
                            {
                                if (systemLang == "Japanese")
                                {
                                    lang = "ja";
                                }
                                else
                                {
                                    if (systemLang == "Italian")
                                    {
                                        lang = "it";
                                    }
                                    else
                                    {
                                        lang = "en";
                                    }
                                }
                            }
                        }
                    }
                }

                ObscuredPrefs.SetString("lang", lang);
            }
            else
            {
                lang = ObscuredPrefs.GetString("lang");
            }

            langManager = LanguageManager.Instance;
            langManager.ChangeLanguage(lang);
            if (!ObscuredPrefs.HasKey("quality"))
            {
                ObscuredPrefs.SetInt("quality", 2);
                quality = 2;
            }
            else
            {
                quality = ObscuredPrefs.GetInt("quality");
            }
            // Maps quality 1, 2 and 3 to quality level indices 0, 2 and 5; any other stored value
            // falls back to index 1. Passing false tells Unity not to apply the expensive changes
            // at once.
            int q = 1;
            if (quality == 1)
            {
                q = 0;
            }
            else
            {
                if (quality == 2)
                {
                    q = 2;
                }
                else
                {
                    if (quality == 3)
                    {
                        q = 5;
                    }
                }
            }
            QualitySettings.SetQualityLevel(q, false);
            if (!ObscuredPrefs.HasKey("typeControl"))
            {
                ObscuredPrefs.SetInt("typeControl", 1); typeControl = 1;
            }
            else
            {
                typeControl = ObscuredPrefs.GetInt("typeControl");
            }
            // One Save covers the defaults written above for sound, music, lang, quality and
            // typeControl.
            ObscuredPrefs.Save();
            // Captions are looked up after ChangeLanguage, so they appear in the active language.
            switch (quality)
            {
                case 1:
                    qualityName = langManager.GetTextValue("setQLow");
                    break;
                case 2:
                    qualityName = langManager.GetTextValue("setQNorm");
                    break;
                case 3:
                    qualityName = langManager.GetTextValue("setQHight");
                    break;
            }
            switch (typeControl)
            {
                case 1:
                    controlName = langManager.GetTextValue("setArrow");
                    break;
                case 2:
                    controlName = langManager.GetTextValue("setAks");
                    break;
                case 3:
                    controlName = langManager.GetTextValue("setWheel");
                    break;
            }





            // Bloom defaults to on and shadows to off on first run. The toggle styles below follow
            // the loaded values.
            if (!ObscuredPrefs.HasKey("bloom"))
            {
                ObscuredPrefs.SetBool("bloom", true);
                bloom = true;
            }
            else
            {
                bloom = ObscuredPrefs.GetBool("bloom");
            }

            if (!ObscuredPrefs.HasKey("shadows"))
            {
                ObscuredPrefs.SetBool("shadows", false);
                shadows = false;
            }
            else
            {
                shadows = ObscuredPrefs.GetBool("shadows");
            }
            if (shadows)
            {
                stlShadows = stlOn;

            }
            else
            {
                stlShadows = stlOff;
            }
            if (bloom)
            {
                stlBloom = stlOn;

            }
            else
            {
                stlBloom = stlOff;
            }
            GameObject[] dls;

            // Only lights on objects tagged dl change, and each one needs a Light component
            // because GetComponent<Light>() is used directly.
            dls = GameObject.FindGameObjectsWithTag("dl");
            foreach (GameObject dl in dls)
            {
                if (shadows)
                {
                    dl.GetComponent<Light>().shadows = LightShadows.Hard;

                }
                else
                {
                    dl.GetComponent<Light>().shadows = LightShadows.None;
                }
            }
            // FindObjectsOfType returns only active objects, so a bloom component that is inactive
            // at this moment keeps its state.
            UnityStandardAssets.ImageEffects.BloomOptimized[] bloomStrs = FindObjectsOfType<UnityStandardAssets.ImageEffects.BloomOptimized>();
            foreach (UnityStandardAssets.ImageEffects.BloomOptimized bloomSt in bloomStrs)
            {
                if (bloom)
                {
                    bloomSt.enabled = true;
                }
                else
                {
                    bloomSt.enabled = false;
                }
            }

        }
        /// <summary>
        /// Unity calls this several times per frame (layout, repaint and input events), so every
        /// screen rebuilds its controls on each call. The shared top and bottom bars, balance and
        /// shop button draw first unless settings or the exit dialog is open, since both draw their
        /// own full-screen backgrounds. Then each flagged screen draws in the fixed order below, so
        /// later ones such as the no-money dialog and the loading overlay paint on top.
        /// </summary>
        void OnGUI()
        {

            if (!settingsScreen && !exitGameScreen)
            {
                // up panel
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
                GUI.Box(new Rect(0, Screen.height * 0.9f, Screen.width, Screen.height * 0.1f), string.Empty, stlPlaneBlack);
                // The balance box and coin icon sit left of the shop button, all sized from screen
                // height so they keep their proportions on wide screens.
                GUI.Box(new Rect(Screen.width - Screen.height * 0.46f, 0, Screen.height * 0.2f, Screen.height * 0.08f), string.Empty + many, stlMany);
                GUI.Box(new Rect(Screen.width - Screen.height * 0.24f, Screen.height * 0.01f, Screen.height * 0.06f, Screen.height * 0.06f), string.Empty, stlManyImg);
                if (startScreen)
                {
                    // Before sign-in the corner button asks the play service listener to log in;
                    // after sign-in it just shows the player's name.
                    if (!connected)
                    {
                        if (GUI.Button(new Rect(0, 0, Screen.height * 0.3f, Screen.height * 0.08f), langManager.GetTextValue("btnWelcom"), stlWelcom))
                        {
                            Messenger<string>.Broadcast("playServis", "login");
                        }
                    }
                    else
                    {
                        GUI.Button(new Rect(0, 0, Screen.height * 0.4f, Screen.height * 0.08f), namePlayer, stlMany);
                    }
                }
                // The shop button hides itself while the shop is open. Opening it asks for an ad
                // check, then clears the current screen's flag and records its number so
                // BuyManyScreen can restore it. Settings has its own shop button, which stores 5.
                if (!buyManyScreen)
                {
                    if (GUI.Button(new Rect(Screen.width - Screen.height * 0.16f, 0, Screen.height * 0.16f, Screen.height * 0.08f), string.Empty, stlBuyMany))
                    {
                        SoundPlay("click", true);
                        Messenger<string>.Broadcast("adsAction", "can show video");
                        buyManyScreen = true;
                        if (startScreen)
                        {
                            nowScreen = 1; startScreen = false;
                        }
                        else
                        {
                            if (carScreen)
                            {
                                nowScreen = 2; carScreen = false;
                            }
                            else
                            {
                                if (levelScreen)
                                {
                                    nowScreen = 3; levelScreen = false;
                                }
                                else
                                {
                                    if (ruletkaScreen)
                                    {
                                        nowScreen = 4; ruletkaScreen = false;
                                    }
                                    else
                                    {
                                        if (dailyBonusScreen)
                                        {
                                            nowScreen = 6; dailyBonusScreen = false;
                                        }
                                        else
                                        {
                                            // If only the loading flag is set, the overlay is
                                            // drawn here as well; nowScreen keeps its previous
                                            // value.
                                            if (loadScreen)
                                            {
                                                LoadScreen();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The order of these calls is the drawing order: where boxes overlap, a later screen
            // covers an earlier one.
            if (startScreen) StartScreen();
            if (carScreen) CarScreen();
            if (levelScreen) LevelScreen();
            if (buyManyScreen) BuyManyScreen();
            if (settingsScreen) SettingScreen();
            if (ruletkaScreen) RuletkaScreen();
            if (dailyBonusScreen) DayliBonusScreen();
            if (exitGameScreen) ExitGameScreen();
            if (goToBuyMany) GoToBuyMany();
            if (loadScreen) LoadScreen();
        }
        /// <summary>
        /// One dialog with stages. First it asks whether to quit: on the first four launches Yes
        /// quits at once; later launches switch to the like-the-game question while both saved
        /// answers are true, and quit otherwise. Answering No there saves AnswerLikeGame false and
        /// quits. Yes saves true, hides the dialog through rateGame and opens the rate popup, whose
        /// close handler quits.
        /// </summary>
        void ExitGameScreen()
        {
            string txtTitle = string.Empty;
            string txtLabel = string.Empty;
            if (!likeGame)
            {
                txtTitle = langManager.GetTextValue("txtExit");
                txtLabel = langManager.GetTextValue("txtExitReally");
            }
            else
            {
                txtTitle = langManager.GetTextValue("txtLikeGame");
                txtLabel = langManager.GetTextValue("txtLikeGameReally");
            }
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, stlBlackFon);
            // Once rateGame is set the dialog body stops drawing, leaving only the dark backdrop
            // behind the native popup.
            if (!rateGame)
            {
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.35f, Screen.height * 1f, Screen.height * 0.4f), string.Empty, stlLightFon);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.495f, Screen.height * 0.355f, Screen.height * 0.99f, Screen.height * 0.39f), string.Empty, stlBlackFon);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.495f, Screen.height * 0.355f, Screen.height * 0.99f, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.485f, Screen.height * 0.355f, Screen.height * 0.99f, Screen.height * 0.08f), txtTitle, stlSettingName);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.435f, Screen.height * 1f, Screen.height * 0.2f), txtLabel, stlRealyExit);
            }
            Debug.Log(likeGame);
            // Quit stage. No goes back to the start screen, as Escape does.
            if (!likeGame && !rateGame)
            {
                if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.49f, Screen.height * 0.641f, Screen.height * 0.2f, Screen.height * 0.1f), langManager.GetTextValue("btnNo"), stlNo))
                {
                    exitGameScreen = false;
                    startScreen = true;
                }
                if (GUI.Button(new Rect(Screen.width * 0.5f + Screen.height * 0.29f, Screen.height * 0.641f, Screen.height * 0.2f, Screen.height * 0.1f), langManager.GetTextValue("btnYes"), stlYes))
                {
                    // Example: a countStartGame of 3 quits at once; 6 with both answers true shows
                    // the like question instead.
                    if (countStartGame <= 4)
                    {
                        Application.Quit();
                    }
                    else
                    {
                        if (AnswerLikeGame && AnswerRateGame)
                        {
                            likeGame = true;
                        }
                        else
                        {
                            Application.Quit();
                        }
                    }
                }
            }
            else
            {
                if (likeGame)
                {
                    if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.21f, Screen.height * 0.63f, Screen.height * 0.2f, Screen.height * 0.1f), langManager.GetTextValue("btnNo"), stlNo))
                    {
                        ObscuredPrefs.SetBool("AnswerLikeGame", false);
                        ObscuredPrefs.Save();
                        Application.Quit();
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.5f + Screen.height * 0.01f, Screen.height * 0.63f, Screen.height * 0.2f, Screen.height * 0.1f), langManager.GetTextValue("btnYes"), stlYes))
                    {
                        ObscuredPrefs.SetBool("AnswerLikeGame", true);
                        ObscuredPrefs.Save();
                        rateGame = true;
                        likeGame = false;
                        // After this point the popup's OnComplete is the only way out of this
                        // screen, and OnRatePopUpClose quits.
                        AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create(langManager.GetTextValue("txtRateGame"), langManager.GetTextValue("txtRateUs"), rateUrl);
                        popUp.OnComplete += OnRatePopUpClose;
                    }
                }
            }
        }
        /// <summary>
        /// Two map tiles, each an image button with a caption button below it. Either button sets
        /// nameLevel and calls Loading, which hides this screen. Back returns to the car screen.
        /// Tiles are sized from screen width, and their top is (Screen.height - 0.35 width) / 2.
        /// </summary>
        void LevelScreen()
        {
            if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonBack))
            {
                carScreen = true;
                levelScreen = false;
            }
            GUI.Box(new Rect(Screen.width - Screen.height * 0.7f, Screen.height * 0.9f, Screen.height * 0.65f, Screen.height * 0.1f), langManager.GetTextValue("txtChoseLevel"), stlChoseLevel);

            // The first image button is 0.1 of screen height shorter than the second, so its
            // caption button lies just below it; the second map's caption overlaps the bottom of
            // its image instead.
            if (GUI.Button(new Rect(Screen.width * 0.05f, (Screen.height - Screen.width * 0.35f) / 2, Screen.width * 0.4f, Screen.width * 0.35f - Screen.height * 0.1f), string.Empty, stlMap1Img))
            {
                nameLevel = "map1";
                Loading();
            }
            if (GUI.Button(new Rect(Screen.width * 0.05f, (Screen.height - Screen.width * 0.35f) / 2 - Screen.height * 0.1f + Screen.width * 0.35f, Screen.width * 0.4f, Screen.height * 0.1f), langManager.GetTextValue("txtNameLevel1"), stlMap1Txt))
            {
                nameLevel = "map1";
                Loading();
            }
            if (GUI.Button(new Rect(Screen.width * 0.55f, (Screen.height - Screen.width * 0.35f) / 2, Screen.width * 0.4f, Screen.width * 0.35f), string.Empty, stlMap2Img))
            {
                nameLevel = "map2";
                Loading();
            }
            if (GUI.Button(new Rect(Screen.width * 0.55f, (Screen.height - Screen.width * 0.35f) / 2 - Screen.height * 0.1f + Screen.width * 0.35f, Screen.width * 0.4f, Screen.height * 0.1f), langManager.GetTextValue("txtNameLevel2"), stlMap1Txt))
            {
                nameLevel = "map2";
                Loading();
            }
        }
        /// <summary>
        /// Start screen controls. Play moves to the car screen and broadcasts chosePoint 2.
        /// Settings reloads saved settings before opening. Three controls open the roulette (the
        /// icon, a ticket badge while tickets remain, and the caption), each also resetting the
        /// tile positions. The bonus strip, and a badge when a claim is open, lead to the daily
        /// bonus; share opens the Android share sheet with shareTexture.
        /// </summary>
        void StartScreen()
        {

            GUI.Box(new Rect(Screen.width - Screen.height * 0.85f, Screen.height * 0.2f, Screen.height * 0.8f, Screen.height * 0.4f), string.Empty, stlLogo);
            if (GUI.Button(new Rect(Screen.width - Screen.height * 0.75f, Screen.height * 0.7f, Screen.height * 0.6f, Screen.height * 0.15f), langManager.GetTextValue("btnPlayNow"), stlStart))
            {
                SoundPlay("click", true);
                Messenger<int>.Broadcast("chosePoint", 2);
                startScreen = false;
                carScreen = true;
            }
            if (GUI.Button(new Rect(Screen.height * 0.01f, Screen.height * 0.9f, Screen.height * 0.1f, Screen.height * 0.1f), string.Empty, stlSetting))
            {
                // GetSettings runs before settings opens, so the toggles start from the saved
                // values.
                GetSettings();
                SoundPlay("click", true);
                startScreen = false;
                settingsScreen = true;
            }
            GUI.Box(new Rect(Screen.height * 0.15f, Screen.height * 0.9f, Screen.height * 0.025f, Screen.height * 0.1f), string.Empty, strSlash);
            if (GUI.Button(new Rect(Screen.height * 0.21f, Screen.height * 0.9f, Screen.height * 0.1f, Screen.height * 0.1f), string.Empty, stlRuletka))
            {
                SoundPlay("click", true);
                startScreen = false;
                ruletkaScreen = true;
                // Lays the six tiles edge to edge, 0.2 of the width each, from the left edge.
                // Example at 1280 wide: 0, 256, 512, 768, 1024 and 1280, with the last tile just
                // off screen.
                w1 = 0; w2 = Screen.width * 0.2f; w3 = Screen.width * 0.4f; w4 = Screen.width * 0.6f; w5 = Screen.width * 0.8f; w6 = Screen.width;
            }
            // The ticket badge is drawn only while at least one ticket remains, and does the same
            // as the roulette icon.
            if (ticket > 0)
            {
                if (GUI.Button(new Rect(Screen.height * 0.27f, Screen.height * 0.9f, Screen.height * 0.05f, Screen.height * 0.05f), string.Empty, stlGL))
                {
                    SoundPlay("click", true);
                    startScreen = false;
                    ruletkaScreen = true;
                    w1 = 0; w2 = Screen.width * 0.2f; w3 = Screen.width * 0.4f; w4 = Screen.width * 0.6f; w5 = Screen.width * 0.8f; w6 = Screen.width;
                }
            }
            if (GUI.Button(new Rect(Screen.height * 0.31f, Screen.height * 0.9f, Screen.height * 0.6f, Screen.height * 0.1f), langManager.GetTextValue("txtBonusGame"), stlBonusGameStartScreen))
            {
                SoundPlay("click", true);
                startScreen = false;
                ruletkaScreen = true;
                w1 = 0; w2 = Screen.width * 0.2f; w3 = Screen.width * 0.4f; w4 = Screen.width * 0.6f; w5 = Screen.width * 0.8f; w6 = Screen.width;
            }
            GUI.Box(new Rect(Screen.height * 0.91f, Screen.height * 0.9f, Screen.height * 0.025f, Screen.height * 0.1f), string.Empty, strSlash);
            if (GUI.Button(new Rect(Screen.width - Screen.height * 0.6f, Screen.height * 0.9f, Screen.height * 0.6f, Screen.height * 0.1f), langManager.GetTextValue("txtShare"), stlShareStartScreen))
            {
                // Sends the share through AndroidSocialGate with a fixed title and message and the
                // Inspector image; nothing here waits for a result.
                AndroidSocialGate.StartShareIntent("4x4 Russian SUVs Off-Road 2", "Play Now: https://offroad-game.example/play", shareTexture, string.Empty);

            }

            GUI.Box(new Rect(Screen.height * 0.02f, Screen.height * 0.78f, Screen.height * 0.4f, Screen.height * 0.1f), string.Empty, stlDailyBonusFonStart);
            GUI.Box(new Rect(Screen.height * 0.02f, Screen.height * 0.78f, Screen.height * 0.3f, Screen.height * 0.1f), langManager.GetTextValue("btnDailyBonus"), stlDailyBonus);
            GUI.Box(new Rect(Screen.height * 0.32f, Screen.height * 0.78f, Screen.height * 0.1f, Screen.height * 0.1f), string.Empty, stlDailyBonusImg);
            // Transparent button over the whole bonus strip, so tapping its text or image also
            // opens the daily bonus.
            if (GUI.Button(new Rect(Screen.height * 0.02f, Screen.height * 0.78f, Screen.height * 0.45f, Screen.height * 0.1f), string.Empty, stlEmpty))
            {
                SoundPlay("click", true);
                startScreen = false;
                dailyBonusScreen = true;
            }
            if (getBonus)
            {
                if (GUI.Button(new Rect(Screen.height * 0.38f, Screen.height * 0.74f, Screen.height * 0.08f, Screen.height * 0.08f), string.Empty, stlWowDaily))
                {
                    SoundPlay("click", true);
                    startScreen = false;
                    dailyBonusScreen = true;
                }
            }
        }
        /// <summary>
        /// Saves every setting and applies quality, light shadows, bloom and mute state. It runs
        /// whenever settings is left (Back, the shop button or Escape), which is when the shadows,
        /// bloom, quality and sound toggles take effect; the music toggle and the language button
        /// act at once.
        /// </summary>
        void SetSettings()
        {
            ObscuredPrefs.SetBool("sound", sound);
            ObscuredPrefs.SetBool("shadows", shadows);
            ObscuredPrefs.SetBool("bloom", bloom);
            ObscuredPrefs.SetInt("quality", quality);
            ObscuredPrefs.SetBool("music", music);
            ObscuredPrefs.SetString("lang", lang);
            ObscuredPrefs.SetInt("typeControl", typeControl);
            ObscuredPrefs.Save();

            int q = 1;
            if (quality == 1)
            {
                q = 0;
            }
            else
            {
                if (quality == 2)
                {
                    q = 2;
                }
                else
                {
                    if (quality == 3)
                    {
                        q = 5;
                    }
                }
            }
            QualitySettings.SetQualityLevel(q, false);
            GameObject[] dls;

            dls = GameObject.FindGameObjectsWithTag("dl");
            foreach (GameObject dl in dls)
            {
                if (shadows)
                {
                    dl.GetComponent<Light>().shadows = LightShadows.Hard;

                }
                else
                {
                    dl.GetComponent<Light>().shadows = LightShadows.None;
                }
            }
            UnityStandardAssets.ImageEffects.BloomOptimized[] bloomStrs = FindObjectsOfType<UnityStandardAssets.ImageEffects.BloomOptimized>();
            foreach (UnityStandardAssets.ImageEffects.BloomOptimized bloomSt in bloomStrs)
            {
                if (bloom)
                {
                    bloomSt.enabled = true;
                }
                else
                {
                    bloomSt.enabled = false;
                }
            }

            // With sound off, every active AudioSource found is muted, the music source included,
            // even if music is on; with sound on, all of them are unmuted.
            AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
            foreach (AudioSource mus in audioSources)
            {
                if (sound)
                {
                    mus.mute = false;
                }
                else
                {
                    mus.mute = true;
                }
            }
        }
        /// <summary>
        /// Draws its own full-screen backdrop and top bar because OnGUI skips the shared bar here.
        /// The left column holds four on/off toggles that only change fields and styles, except
        /// music, which also starts or stops the music source. The right column cycles language,
        /// control type and quality, and shows a cloud load button when signed in.
        /// </summary>
        void SettingScreen()
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, stlBlackFon);
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
            GUI.Box(new Rect(0, Screen.height * 0.9f, Screen.width, Screen.height * 0.1f), string.Empty, stlPlaneBlack);
            GUI.Box(new Rect(Screen.width - Screen.height * 0.46f, 0, Screen.height * 0.2f, Screen.height * 0.08f), string.Empty + many, stlMany);
            GUI.Box(new Rect(Screen.height * 0.03f, 0, Screen.height * 1.19f, Screen.height * 0.08f), langManager.GetTextValue("setName"), stlSettingName);
            GUI.Box(new Rect(Screen.width - Screen.height * 0.24f, Screen.height * 0.01f, Screen.height * 0.06f, Screen.height * 0.06f), string.Empty, stlManyImg);

            // The shop button here saves and applies settings first, then stores 5 so closing the
            // shop comes back to settings.
            if (GUI.Button(new Rect(Screen.width - Screen.height * 0.16f, 0, Screen.height * 0.16f, Screen.height * 0.08f), string.Empty, stlBuyMany))
            {
                Messenger<string>.Broadcast("adsAction", "can show video");
                buyManyScreen = true;
                settingsScreen = false;
                SetSettings();
                nowScreen = 5;
            }
            if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonBack))
            {
                startScreen = true;
                settingsScreen = false;
                SetSettings();
            }
            GUI.Box(new Rect(0, Screen.height * 0.1f, Screen.width * 0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.01f, Screen.height * 0.1f, Screen.width * 0.4f, Screen.height * 0.18f), langManager.GetTextValue("setMusic"), stlSettingSmallName);

            GUI.Box(new Rect(0, Screen.height * 0.3f, Screen.width * 0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.01f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.18f), langManager.GetTextValue("setSound"), stlSettingSmallName);

            GUI.Box(new Rect(0, Screen.height * 0.5f, Screen.width * 0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.01f, Screen.height * 0.5f, Screen.width * 0.4f, Screen.height * 0.18f), langManager.GetTextValue("setShadows"), stlSettingSmallName);

            GUI.Box(new Rect(0, Screen.height * 0.7f, Screen.width * 0.49f, Screen.height * 0.18f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.01f, Screen.height * 0.7f, Screen.width * 0.4f, Screen.height * 0.18f), langManager.GetTextValue("setBloom"), stlSettingSmallName);

            GUI.Box(new Rect(Screen.width * 0.5f, Screen.height * 0.1f, Screen.width * 0.5f, Screen.height * 0.18f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.51f, Screen.height * 0.1f, Screen.width * 0.25f, Screen.height * 0.18f), langManager.GetTextValue("setLang"), stlSettingSmallName);

            GUI.Box(new Rect(Screen.width * 0.5f, Screen.height * 0.3f, Screen.width * 0.5f, Screen.height * 0.18f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.51f, Screen.height * 0.3f, Screen.width * 0.25f, Screen.height * 0.18f), langManager.GetTextValue("setTypeControl"), stlSettingSmallName);

            GUI.Box(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.18f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.51f, Screen.height * 0.5f, Screen.width * 0.25f, Screen.height * 0.18f), langManager.GetTextValue("setQuality"), stlSettingSmallName);

            // Toggles sit at half the width minus a height-based offset, so they stay just left of
            // the centre line on any aspect ratio.
            if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.12f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlMusic))
            {
                if (music)
                {
                    music = false;
                    stlMusic = stlOff;
                    musicSound.Stop();
                }
                else
                {
                    music = true;
                    stlMusic = stlOn;
                    musicSound.Play();
                }
            }
            if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.32f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlSound))
            {
                if (sound)
                {
                    sound = false;
                    stlSound = stlOff;
                }
                else
                {
                    sound = true;
                    stlSound = stlOn;
                }
            }
            if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.52f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlShadows))
            {
                if (shadows)
                {
                    shadows = false;
                    stlShadows = stlOff;
                }
                else
                {
                    shadows = true;
                    stlShadows = stlOn;
                }
            }
            if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.72f, Screen.height * 0.14f, Screen.height * 0.14f), string.Empty, stlBloom))
            {
                if (bloom)
                {
                    bloom = false;
                    stlBloom = stlOff;
                }
                else
                {
                    bloom = true;
                    stlBloom = stlOn;
                }
            }
            // Steps through nameLang. Example: starting on en (counLang 1), a press gives 2, ru.
            // With lang ru the counter is forced to 2 before the increment, giving 3, de. After
            // position 7, fr, it wraps to 1, en. The control and quality captions are read again
            // so they switch language too.
            if (GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.12f, Screen.width * 0.24f, Screen.height * 0.14f), langManager.GetTextValue("setLangName"), stlButtonChoseSet))
            {
                if (lang == "ru")
                {
                    counLang = 2;

                }
                counLang++;
                if (counLang > nameLang.Length)
                {
                    counLang = 1;
                }
                langManager = LanguageManager.Instance;
                langManager.ChangeLanguage(nameLang[counLang - 1]);
                lang = nameLang[counLang - 1];


                switch (typeControl)
                {
                    case 1:
                        controlName = langManager.GetTextValue("setArrow");
                        break;
                    case 2:
                        controlName = langManager.GetTextValue("setAks");
                        break;
                    case 3:
                        controlName = langManager.GetTextValue("setWheel");
                        break;
                }
                switch (quality)
                {
                    case 1:
                        qualityName = langManager.GetTextValue("setQLow");
                        break;
                    case 2:
                        qualityName = langManager.GetTextValue("setQNorm");
                        break;
                    case 3:
                        qualityName = langManager.GetTextValue("setQHight");
                        break;
                }

            }
            // Cycles 1 to 2 to 3 and back to 1, then reads the caption again; SetSettings saves
            // the value when settings closes.
            if (GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.32f, Screen.width * 0.24f, Screen.height * 0.14f), controlName, stlButtonChoseSet))
            {
                typeControl++;
                if (typeControl > 3)
                {
                    typeControl = 1;
                }

                switch (typeControl)
                {
                    case 1:
                        controlName = langManager.GetTextValue("setArrow");
                        break;
                    case 2:
                        controlName = langManager.GetTextValue("setAks");
                        break;
                    case 3:
                        controlName = langManager.GetTextValue("setWheel");
                        break;

                }
            }
            // Cycles quality like the control button; the Unity quality level changes only when
            // SetSettings runs.
            if (GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.52f, Screen.width * 0.24f, Screen.height * 0.14f), qualityName, stlButtonChoseSet))
            {
                quality++;
                if (quality > 3)
                {
                    quality = 1;
                }

                switch (quality)
                {
                    case 1:
                        qualityName = langManager.GetTextValue("setQLow");
                        break;
                    case 2:
                        qualityName = langManager.GetTextValue("setQNorm");
                        break;
                    case 3:
                        qualityName = langManager.GetTextValue("setQHight");
                        break;

                }
            }

            // Asks the play service listener to load saved data; this class only broadcasts the
            // request.
            if (connected)
            {
                if (GUI.Button(new Rect(Screen.width * 0.51f, Screen.height * 0.72f, Screen.width * 0.48f, Screen.height * 0.14f), langManager.GetTextValue("btnLoad"), stlSaveLoad))
                {
                    Messenger<string>.Broadcast("playServis", "load");
                }
            }

        }
        /// <summary>
        /// setAct true renders through the scene's MainCamera-tagged camera and turns off the car's
        /// inner camera; false does the reverse. innerCam records which one is active, and the
        /// innerCam message passes the inner camera and the flag to listeners. carNow must hold a
        /// car with an RCCCarControllerV2 that has an inner camera.
        /// </summary>
        void SetActiveCam(bool setAct)
        {

            GameObject camMain = GameObject.FindGameObjectWithTag("MainCamera");
            camMain.GetComponent<Camera>().enabled = setAct;
            carNow.GetComponent<RCCCarControllerV2>().innerCamera.GetComponent<Camera>().enabled = !setAct;
            innerCam = !setAct;
            Messenger<GameObject, bool>.Broadcast("innerCam", carNow.GetComponent<RCCCarControllerV2>().innerCamera, setAct);

        }
        /// <summary>
        /// Shows the shown car's stat bars and lets the player browse slots, switch camera, upgrade
        /// and continue with an unlocked car, or buy a locked one. Every browse calls GetCar, which
        /// respawns the car and reloads its saved state, and closes the upgrade panel and the
        /// no-money dialog.
        /// </summary>
        void CarScreen()
        {

            if (GUI.Button(new Rect(0, Screen.height * 0.12f, Screen.height * 0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnChoseCam"), stlChoseCam))
            {
                // Passing the current innerCam flips the view: with the inner camera active, true
                // turns the main camera back on, and the other way round.
                SetActiveCam(innerCam);
            }
            // button to chose car
            if (GUI.Button(new Rect(0, Screen.height * 0.4f, Screen.height * 0.2f, Screen.height * 0.2f), string.Empty, stlLeftButton))
            {
                SoundPlay("click", true);
                // Wraps from slot 1 to the last slot; the right arrow wraps from the last slot to
                // 1.
                numberCar--;
                if (numberCar == 0)
                {
                    numberCar = amountCar;
                }
                GetCar(numberCar);
                upgradeScreen = false;
                goToBuyMany = false;
            }
            if (GUI.Button(new Rect(Screen.width - Screen.height * 0.2f, Screen.height * 0.4f, Screen.height * 0.2f, Screen.height * 0.2f), string.Empty, stlRightButton))
            {
                SoundPlay("click", true);
                numberCar++;
                if (numberCar > amountCar)
                {
                    numberCar = 1;
                }
                GetCar(numberCar);
                upgradeScreen = false;
                goToBuyMany = false;
            }
            if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonBack))
            {
                SetActiveCam(true);
                SoundPlay("click", true);
                Messenger<int>.Broadcast("chosePoint", 1);
                startScreen = true;
                carScreen = false;
                upgradeScreen = false;
                // Leaving while a locked car is shown respawns the last saved selection, so the
                // start screen shows a car the player owns.
                if (!carOpen)
                {
                    numberCar = ObscuredPrefs.GetInt("selectedCar");
                    GetCar(numberCar);
                }
                goToBuyMany = false;
            }
            GUI.Box(new Rect(Screen.height * 0.02f, Screen.height * 0.01f, Screen.height * 0.3f, Screen.height * 0.03f), langManager.GetTextValue("upgSpeed"), strCarParametrs);
            GUI.Box(new Rect(Screen.height * 0.02f, Screen.height * 0.05f, Screen.height * 0.3f, Screen.height * 0.02f), string.Empty, stlBlackPar);
            // Fill width is 0.3 of screen height times the fraction from SetCoofCar; the black box
            // drawn first is the full-length bar.
            GUI.Box(new Rect(Screen.height * 0.02f, Screen.height * 0.05f, Screen.height * 0.3f * coofSpeed, Screen.height * 0.02f), string.Empty, stlJelPar);
            GUI.Box(new Rect(Screen.height * 0.33f, 0 * Screen.height * 0.01f, Screen.height * 0.02f, Screen.height * 0.08f), string.Empty, strSlash);

            GUI.Box(new Rect(Screen.height * 0.36f, Screen.height * 0.01f, Screen.height * 0.3f, Screen.height * 0.03f), langManager.GetTextValue("upgPower"), strCarParametrs);
            GUI.Box(new Rect(Screen.height * 0.36f, Screen.height * 0.05f, Screen.height * 0.3f, Screen.height * 0.02f), string.Empty, stlBlackPar);
            GUI.Box(new Rect(Screen.height * 0.36f, Screen.height * 0.05f, Screen.height * 0.3f * coofPower, Screen.height * 0.02f), string.Empty, stlJelPar);
            GUI.Box(new Rect(Screen.height * 0.67f, 0 * Screen.height * 0.01f, Screen.height * 0.02f, Screen.height * 0.08f), string.Empty, strSlash);

            GUI.Box(new Rect(Screen.height * 0.7f, Screen.height * 0.01f, Screen.height * 0.3f, Screen.height * 0.03f), langManager.GetTextValue("upgBrake"), strCarParametrs);
            GUI.Box(new Rect(Screen.height * 0.7f, Screen.height * 0.05f, Screen.height * 0.3f, Screen.height * 0.02f), string.Empty, stlBlackPar);
            GUI.Box(new Rect(Screen.height * 0.7f, Screen.height * 0.05f, Screen.height * 0.3f * coofBrake, Screen.height * 0.02f), string.Empty, stlJelPar);
            if (carOpen)
            {
                if (GUI.Button(new Rect(Screen.width - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnNext"), stlButtonStart))
                {
                    SoundPlay("click", true);
                    carScreen = false;
                    levelScreen = true;
                }
                if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.9f, Screen.height * 0.4f, Screen.height * 0.1f), langManager.GetTextValue("upgName"), stlButtonUpgrade))
                {
                    SoundPlay("click", true);
                    if (upgradeScreen)
                    {
                        upgradeScreen = false;
                    }
                    else
                    {
                        upgradeScreen = true;
                    }
                }
                if (upgradeScreen)
                {
                    UpgradeScreen();
                }

            }
            if (!carOpen)
            {
                if (GUI.Button(new Rect(Screen.width - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBuy"), stlButtonStart))
                {
                    SoundPlay("click", true);
                    // Price lookup by slot. Example: slot 3 costs pricaCar[2] = 60000; with 75000
                    // coins the balance becomes 15000, the slot is unlocked and saved as selected.
                    // With too few coins the no-money dialog opens instead.
                    if (many >= pricaCar[numberCar - 1])
                    {
                        many = many - pricaCar[numberCar - 1];
                        carOpen = true;
                        ObscuredPrefs.SetBool("carOpen" + numberCar, true);
                        ObscuredPrefs.SetInt("selectedCar", numberCar);
                        ObscuredPrefs.SetInt("Many", many);
                        ObscuredPrefs.Save();
                    }
                    else
                    {
                        goToBuyMany = true;
                    }
                }
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.7f, Screen.height * 0.1f), langManager.GetTextValue("txtPrice") + " " + pricaCar[numberCar - 1], stlPriceCar);
            }
        }
        /// <summary>
        /// Three upgrade cards: power in the centre, speed on the left, brake on the right. Each
        /// stat has levels 0..3, and the next step costs (level + 1) * upgradePrice, which is 1000,
        /// 2000 and 3000, or 6000 in all. A purchase takes the coins, stores the new level under
        /// the stat key plus slot number, recomputes the bars and saves the balance; at level 3 a
        /// button that does nothing shows the MAX label.
        /// </summary>
        void UpgradeScreen()
        {
            // upgrade power
            if (carPowerUpgrade < 3)
            {
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.78f, Screen.height * 0.4f,
                Screen.height * 0.1f), string.Empty, stlUpgradeEngine);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.18f, Screen.height * 0.78f, Screen.height * 0.4f,
                    Screen.height * 0.05f), langManager.GetTextValue("upgPower") + " +10% ", stlButtonUpdatePrice);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.18f, Screen.height * 0.84f,
                Screen.height * 0.03f, Screen.height * 0.03f), string.Empty, stlManyImg);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.14f, Screen.height * 0.83f, Screen.height * 0.23f,
                    Screen.height * 0.05f), string.Empty + ((carPowerUpgrade + 1) * upgradePrice), stlButtonUpdatePrice);
                // Transparent button over the power card, so a tap anywhere on it buys; the boxes
                // above only paint the card.
                if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.78f, Screen.height * 0.4f, Screen.height * 0.1f), string.Empty, stlEmpty))
                {
                    SoundPlay("click", true);
                    // The check and the deduction both use (level + 1) * upgradePrice, worked out
                    // before the level goes up.
                    if (many >= (carPowerUpgrade + 1) * upgradePrice)
                    {
                        many = many - (carPowerUpgrade + 1) * upgradePrice;
                        carPowerUpgrade++;
                        ObscuredPrefs.SetInt("carPower" + numberCar, carPowerUpgrade);
                        ObscuredPrefs.Save();
                        SetCoofCar();
                        ObscuredPrefs.SetInt("Many", many);
                        ObscuredPrefs.Save();
                    }
                    else
                    {
                        goToBuyMany = true;
                    }
                }
            }
            else
            {
                if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.2f, Screen.height * 0.78f, Screen.height * 0.4f, Screen.height * 0.1f), string.Empty, stlUpgradeEngine))
                {
                }
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.18f, Screen.height * 0.78f, Screen.height * 0.4f,
                    Screen.height * 0.05f), langManager.GetTextValue("upgPower") + " МАХ", stlButtonUpdatePrice);
            }
            // upgrade speed
            if (carSpeedUpgrade < 3)
            {
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.62f, Screen.height * 0.78f, Screen.height * 0.4f,
                Screen.height * 0.1f), string.Empty, stlUpgradeSpeed);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.6f, Screen.height * 0.78f, Screen.height * 0.4f,
                    Screen.height * 0.05f), langManager.GetTextValue("upgSpeed") + " +10%", stlButtonUpdatePrice);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.6f, Screen.height * 0.84f, Screen.height * 0.03f,
                    Screen.height * 0.03f), string.Empty, stlManyImg);
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.56f, Screen.height * 0.83f, Screen.height * 0.23f,
                    Screen.height * 0.05f), string.Empty + ((carSpeedUpgrade + 1) * upgradePrice), stlButtonUpdatePrice);
                if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.62f, Screen.height * 0.78f, Screen.height * 0.4f, Screen.height * 0.1f), string.Empty, stlEmpty))
                {
                    SoundPlay("click", true);
                    if (many >= (carSpeedUpgrade + 1) * upgradePrice)
                    {
                        many = many - (carSpeedUpgrade + 1) * upgradePrice;
                        carSpeedUpgrade++;
                        ObscuredPrefs.SetInt("carSpeed" + numberCar, carSpeedUpgrade);
                        ObscuredPrefs.Save();
                        SetCoofCar();
                        ObscuredPrefs.SetInt("Many", many);
                        ObscuredPrefs.Save();

                    }
                    else
                    {
                        goToBuyMany = true;
                    }

                }
            }
            else
            {
                if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.62f, Screen.height * 0.78f, Screen.height * 0.4f, Screen.height * 0.1f), string.Empty, stlUpgradeSpeed))
                {
                }
                GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.6f, Screen.height * 0.78f, Screen.height * 0.4f,
                    Screen.height * 0.05f), langManager.GetTextValue("upgSpeed") + " MAX", stlButtonUpdatePrice);
            }

            if (carBrakeUpgrade < 3)
            {
                GUI.Box(new Rect(Screen.width * 0.5f + Screen.height * 0.22f, Screen.height * 0.78f, Screen.height * 0.4f,
                Screen.height * 0.1f), string.Empty, stlUpgradeBrake);
                GUI.Box(new Rect(Screen.width * 0.5f + Screen.height * 0.24f, Screen.height * 0.78f, Screen.height * 0.4f,
                    Screen.height * 0.05f), langManager.GetTextValue("upgBrake") + " +10% ", stlButtonUpdatePrice);
                GUI.Box(new Rect(Screen.width * 0.5f + Screen.height * 0.24f, Screen.height * 0.84f,
                Screen.height * 0.03f, Screen.height * 0.03f), string.Empty, stlManyImg);
                GUI.Box(new Rect(Screen.width * 0.5f + Screen.height * 0.28f, Screen.height * 0.83f, Screen.height * 0.23f,
                    Screen.height * 0.05f), string.Empty + ((carBrakeUpgrade + 1) * upgradePrice), stlButtonUpdatePrice);
                if (GUI.Button(new Rect(Screen.width * 0.5f + Screen.height * 0.22f, Screen.height * 0.78f, Screen.height * 0.4f, Screen.height * 0.1f), string.Empty, stlEmpty))
                {
                    SoundPlay("click", true);
                    if (many >= (carBrakeUpgrade + 1) * upgradePrice)
                    {
                        many = many - (carBrakeUpgrade + 1) * upgradePrice;
                        carBrakeUpgrade++;
                        ObscuredPrefs.SetInt("carBrake" + numberCar, carBrakeUpgrade);
                        ObscuredPrefs.Save();
                        SetCoofCar();
                        ObscuredPrefs.SetInt("Many", many);
                        ObscuredPrefs.Save();

                    }
                    else
                    {
                        goToBuyMany = true;
                    }

                }
            }
            else
            {
                if (GUI.Button(new Rect(Screen.width * 0.5f + Screen.height * 0.22f, Screen.height * 0.78f, Screen.height * 0.4f, Screen.height * 0.1f), string.Empty, stlUpgradeBrake))
                {
                }
                GUI.Box(new Rect(Screen.width * 0.5f + Screen.height * 0.24f, Screen.height * 0.78f, Screen.height * 0.4f,
                    Screen.height * 0.05f), langManager.GetTextValue("upgBrake") + " MAX", stlButtonUpdatePrice);
            }
        }
        /// <summary>
        /// Reloads many and ticket from storage, writing 0 coins and 1 ticket as first-run
        /// defaults. Start, every GetCar, ManyPlus and the GetMany message call it, so at those
        /// points the stored values replace whatever many and ticket held.
        /// </summary>
        void GetMany()
        {
            if (!ObscuredPrefs.HasKey("Many"))
            {
                ObscuredPrefs.SetInt("Many", 0);
                ObscuredPrefs.Save();
                many = 0;
            }
            else
            {
                many = ObscuredPrefs.GetInt("Many");
            }
            if (!ObscuredPrefs.HasKey("ticket"))
            {
                ObscuredPrefs.SetInt("ticket", 1);
                ObscuredPrefs.Save();
                ticket = 1;
            }
            else
            {
                ticket = ObscuredPrefs.GetInt("ticket");
            }
        }
        /// <summary>
        /// Coin-shop overlay with two tabs at the bottom. The paid tab lists packs through
        /// PaidCoints; the free tab, which the paid tab offers only while canShowVideo is true,
        /// offers an ad for freeMany coins. Closing restores the screen recorded in nowScreen and
        /// switches back to the paid tab.
        /// </summary>
        void BuyManyScreen()
        {
            GUI.Box(new Rect(0, Screen.height * 0.08f, Screen.width, Screen.height * 0.82f), string.Empty, stlBlackFon);
            // up panel
            if (GUI.Button(new Rect(Screen.width - Screen.height * 0.16f, 0, Screen.height * 0.16f, Screen.height * 0.08f), string.Empty, stlBuyManyBack))
            {
                SoundPlay("click", true);
                paidCoins = true;
                buyManyScreen = false;
                switch (nowScreen)
                {
                    case 1:
                        startScreen = true;
                        break;
                    case 2:
                        carScreen = true;
                        break;
                    case 3:
                        levelScreen = true;
                        break;
                    case 4:
                        ruletkaScreen = true;
                        break;
                    case 5:
                        // Going back to settings also clears startScreen; the Escape path sets
                        // settingsScreen only, since startScreen was already cleared when settings
                        // opened.
                        startScreen = false; settingsScreen = true;
                        break;
                    case 6:
                        dailyBonusScreen = true;
                        break;
                }
            }
            if (paidCoins)
            {
                if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.width * 0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnBuyCoints"), stlManyLight))
                {
                    SoundPlay("click", true);
                    paidCoins = true;
                }
                if (canShowVideo)
                {
                    if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.9f, Screen.width * 0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnFreeCoints"), stlManyNoLight))
                    {
                        SoundPlay("click", true);
                        paidCoins = false;
                    }
                }
                PaidCoints();
            }
            else
            {
                if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.width * 0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnBuyCoints"), stlManyNoLight))
                {
                    SoundPlay("click", true);
                    paidCoins = true;
                }
                if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.9f, Screen.width * 0.5f, Screen.height * 0.1f), langManager.GetTextValue("btnFreeCoints"), stlManyLight))
                {
                    SoundPlay("click", true);
                    paidCoins = false;
                }

                // Requests the ad and clears canShowVideo at once, so the offer disappears until
                // the next videoReady message; the reward arrives later through ididSowVideo.
                if (GUI.Button(new Rect(Screen.width * 0.5f + (Screen.width * 0.5f - Screen.height * 0.6f) / 2, Screen.height * 0.9f - Screen.width * 0.11f, Screen.height * 0.6f, Screen.height * 0.15f), langManager.GetTextValue("btnSeeAds"), stlStart))
                {
                    SoundPlay("click", true);
                    paidCoins = true;
                    canShowVideo = false;
                    Messenger<string>.Broadcast("adsAction", "show video");
                }
                GUI.Box(new Rect(Screen.width * 0.1f, (Screen.height - Screen.width * 0.3f) / 2, Screen.width * 0.3f, Screen.width * 0.3f), string.Empty, stlFreeManyLogo);

                // Free-coins text beside the logo, ending with the coin amount from freeMany.
                GUI.Box(new Rect(Screen.width * 0.5f, Screen.height * 0.1f, Screen.width * 0.5f, Screen.height * 0.82f - Screen.width * 0.1f), langManager.GetTextValue("txtSeeAdsGetFreeMany") + " " + freeMany, stlFreeManyAbout);
            }
        }
        // donat buttons
        void PaidCoints()
        {
            //row1
            float x = (Screen.width - Screen.width * 0.9f) / 4;
            // Grid of 3 x 2 cards, each 0.3 of the width wide and 0.2 of the width tall.
            // Horizontal gaps are (W - 0.9W) / 4 = 0.025W, so the columns start at 0.025W, 0.35W
            // and 0.675W. The height left in the 0.82H band after two rows is split into three
            // gaps. Example at 1280 x 720: a gap of (590.4 - 512) / 3 ≈ 26.1, so row 1 starts at y
            // ≈ 83.7 and row 2 at y ≈ 365.9.
            float y = (Screen.height * 0.82f - Screen.width * 0.4f) / 3 + Screen.height * 0.08f;
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlLightFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.002f, Screen.width * 0.296f, Screen.width * 0.11f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.188f, Screen.width * 0.296f, Screen.width * 0.01f), string.Empty, stlBlackFon);

            GUI.Box(new Rect(x + Screen.width * 0.2f, y + Screen.width * 0.05f, Screen.width * 0.1f, Screen.width * 0.15f), string.Empty, strBuyManyImg);
            // Each card shows two amount labels and a price label, all fixed strings here; the
            // button over the card broadcasts a product key for the purchase handler.
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.008f, Screen.width * 0.292f, Screen.width * 0.05f), "1,500,000", strNowPrice);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), "1,000,000", strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), string.Empty, strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.1f, Screen.width * 0.2f, Screen.width * 0.1f), "7$", stlBuyPrice);
            // Transparent button over the whole card. The buy message carries the pack key, and no
            // coins are added here.
            if (GUI.Button(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlEmpty))
            {
                SoundPlay("click", true);
                Messenger<string>.Broadcast("buy", "1500k");
            }
            x = (Screen.width - Screen.width * 0.9f) / 4 * 2 + Screen.width * 0.3f;
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlLightFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.002f, Screen.width * 0.296f, Screen.width * 0.11f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.188f, Screen.width * 0.296f, Screen.width * 0.01f), string.Empty, stlBlackFon);

            GUI.Box(new Rect(x + Screen.width * 0.2f, y + Screen.width * 0.05f, Screen.width * 0.1f, Screen.width * 0.15f), string.Empty, strBuyManyImg500);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.008f, Screen.width * 0.292f, Screen.width * 0.05f), "500,000", strNowPrice);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), "400,000", strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), string.Empty, strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.1f, Screen.width * 0.2f, Screen.width * 0.1f), "4.9$", stlBuyPrice);
            if (GUI.Button(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlEmpty))
            {
                SoundPlay("click", true);
                Messenger<string>.Broadcast("buy", "500k");
            }
            x = (Screen.width - Screen.width * 0.9f) / 4 * 3 + Screen.width * 0.6f;
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlLightFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.002f, Screen.width * 0.296f, Screen.width * 0.11f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.188f, Screen.width * 0.296f, Screen.width * 0.01f), string.Empty, stlBlackFon);

            GUI.Box(new Rect(x + Screen.width * 0.2f, y + Screen.width * 0.05f, Screen.width * 0.1f, Screen.width * 0.15f), string.Empty, strBuyManyImg150);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.008f, Screen.width * 0.292f, Screen.width * 0.05f), "150,000", strNowPrice);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), "120,000", strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), string.Empty, strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.1f, Screen.width * 0.2f, Screen.width * 0.1f), "2.5$", stlBuyPrice);
            if (GUI.Button(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlEmpty))
            {
                SoundPlay("click", true);
                Messenger<string>.Broadcast("buy", "150k");
            }
            //row2
            x = (Screen.width - Screen.width * 0.9f) / 4;
            // Row 2 sits below row 1's card height plus two gaps.
            y = (Screen.height * 0.82f - Screen.width * 0.4f) / 3 * 2 + Screen.height * 0.08f + Screen.width * 0.2f;
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlLightFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.002f, Screen.width * 0.296f, Screen.width * 0.11f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.188f, Screen.width * 0.296f, Screen.width * 0.01f), string.Empty, stlBlackFon);

            GUI.Box(new Rect(x + Screen.width * 0.2f, y + Screen.width * 0.05f, Screen.width * 0.1f, Screen.width * 0.15f), string.Empty, strBuyManyImg75);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.008f, Screen.width * 0.292f, Screen.width * 0.05f), "75,000", strNowPrice);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), "50,000", strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), string.Empty, strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.1f, Screen.width * 0.2f, Screen.width * 0.1f), "1.5$", stlBuyPrice);
            if (GUI.Button(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlEmpty))
            {
                SoundPlay("click", true);
                Messenger<string>.Broadcast("buy", "75k");
            }
            x = (Screen.width - Screen.width * 0.9f) / 4 * 2 + Screen.width * 0.3f;
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlLightFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.002f, Screen.width * 0.296f, Screen.width * 0.11f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.188f, Screen.width * 0.296f, Screen.width * 0.01f), string.Empty, stlBlackFon);

            GUI.Box(new Rect(x + Screen.width * 0.2f, y + Screen.width * 0.05f, Screen.width * 0.1f, Screen.width * 0.15f), string.Empty, strBuyManyImg25);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.008f, Screen.width * 0.292f, Screen.width * 0.05f), "25,000", strNowPrice);
            GUI.Box(new Rect(x + Screen.width * 0.006f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), "20,000", strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.058f, Screen.width * 0.15f, Screen.width * 0.05f), string.Empty, strSalePrice);
            GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.1f, Screen.width * 0.2f, Screen.width * 0.1f), "0.99$", stlBuyPrice);
            if (GUI.Button(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlEmpty))
            {
                SoundPlay("click", true);
                Messenger<string>.Broadcast("buy", "25k");
            }
            // The sixth card appears only while an ad is available, and switches to the free tab.
            if (canShowVideo)
            {
                x = (Screen.width - Screen.width * 0.9f) / 4 * 3 + Screen.width * 0.6f;
                GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlLightFon);
                GUI.Box(new Rect(x + Screen.width * 0.002f, y + Screen.width * 0.002f, Screen.width * 0.296f, Screen.width * 0.196f), string.Empty, stlBlackFon);
                GUI.Box(new Rect(x + Screen.width * 0.004f, y + Screen.width * 0.05f, Screen.width * 0.2f, Screen.width * 0.1f), langManager.GetTextValue("btnFreeCoints"), stlGetFree);
                GUI.Box(new Rect(x + Screen.width * 0.2f, y + Screen.width * 0.05f, Screen.width * 0.1f, Screen.width * 0.1f), string.Empty, stlRuletkaMany);
                if (GUI.Button(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.2f), string.Empty, stlEmpty))
                {
                    SoundPlay("click", true);
                    paidCoins = false;
                }
            }
        }
        /// <summary>
        /// Shows three cards for the current streak day and the next two. The amount and ticket
        /// texts depend on countBonusDaily: day 1 shows 2000, 4000 and 7000 with no ticket on the
        /// first card; day 2 moves that table one place; day 3 on shows 7000 and 2 tickets
        /// everywhere. Only the first card can be claimed, and only while getBonus is true; the
        /// others show countdowns from ControlTime.
        /// </summary>
        void DayliBonusScreen()
        {
            string dayliBonus1 = "2000";
            string dayliBonus2 = "4000";
            string dayliBonus3 = "7000";
            string ticketBonus1 = "1 TICKET";
            string ticketBonus2 = "1 TICKETS";
            string ticketBonus3 = "2 TICKETS";
            if (countBonusDaily == 1)
            {
                dayliBonus1 = "2000"; dayliBonus2 = "4000"; dayliBonus3 = "7000"; ticketBonus1 = string.Empty; ticketBonus2 = "1 " + langManager.GetTextValue("txtTicketDaily"); ticketBonus3 = "2 " + langManager.GetTextValue("txtTicketsDaily");
            }
            else
            {
                if (countBonusDaily == 2)
                {
                    dayliBonus1 = "4000"; dayliBonus2 = "7000"; dayliBonus3 = "7000"; ticketBonus1 = "1 " + langManager.GetTextValue("txtTicketDaily"); ticketBonus2 = "2 " + langManager.GetTextValue("txtTicketsDaily"); ticketBonus3 = "2 " + langManager.GetTextValue("txtTicketsDaily");
                }
                else
                {
                    dayliBonus1 = "7000"; dayliBonus2 = "7000"; dayliBonus3 = "7000"; ticketBonus1 = "2 " + langManager.GetTextValue("txtTicketsDaily"); ticketBonus2 = "2 " + langManager.GetTextValue("txtTicketsDaily"); ticketBonus3 = "2 " + langManager.GetTextValue("txtTicketsDaily");
                }
            }
            GUI.Box(new Rect(0, Screen.height * 0.08f, Screen.width, Screen.height * 0.82f), string.Empty, stlBlackFon);

            if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonBack))
            {
                startScreen = true;
                dailyBonusScreen = false;
            }
            // Cards are 0.3 of the width wide at x = 0.025W, 0.35W and 0.675W, each 0.4W tall and
            // centred vertically, with a light frame 0.005W larger on every side.
            float x = Screen.width * 0.025f;
            float y = (Screen.height - Screen.width * 0.4f) / 2;
            GUI.Box(new Rect(x - Screen.width * 0.005f, y - Screen.width * 0.005f, Screen.width * 0.31f, Screen.width * 0.41f), string.Empty, stlLightFon);

            //row1
            GUI.Box(new Rect(x, y + Screen.width * 0.05f, Screen.width * 0.3f, Screen.width * 0.15f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x, y + Screen.width * 0.3f, Screen.width * 0.3f, Screen.width * 0.1f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.05f), langManager.GetTextValue("txtDay") + " " + countBonusDaily, stlRuletkaManyText);
            GUI.Box(new Rect(x, y + Screen.width * 0.2f, Screen.width * 0.3f, Screen.width * 0.05f), ticketBonus1, stlRuletkaManyText);
            GUI.Box(new Rect(x, y + Screen.width * 0.25f, Screen.width * 0.3f, Screen.width * 0.05f), dayliBonus1, stlBonusMany);
            GUI.Box(new Rect(x + Screen.width * 0.075f, y + Screen.width * 0.05f, Screen.width * 0.15f, Screen.width * 0.15f), string.Empty, stlDailyBonusImg);
            if (!getBonus)
            {
                GUI.Box(new Rect(x, y + Screen.width * 0.3f, Screen.width * 0.3f, Screen.width * 0.1f), timer1, stlRuletkaManyText);
            }
            else
            {
                // A claim moves the anchor forward by exactly one day, not to now, so the next
                // claim opens 24 hours after the old anchor plus one day, not after the tap.
                // Example: anchor Monday 10:00, claimed Tuesday 15:00 on day 1: the anchor becomes
                // Tuesday 10:00, the day becomes 2, 2000 coins are added, and the next claim opens
                // Wednesday 10:00.
                if (GUI.Button(new Rect(x, y + Screen.width * 0.3f, Screen.width * 0.3f, Screen.width * 0.1f), langManager.GetTextValue("btnGetBonus"), stlGetBonus))
                {
                    getBonus = false;
                    timeLastVisit = timeLastVisit + TimeSpan.FromDays(1);
                    ObscuredPrefs.SetString("time", timeLastVisit.ToString("yyyy-M-dd HH:mm:ss"));
                    ObscuredPrefs.Save();
                    countBonusDaily++;
                    ObscuredPrefs.SetInt("countBonusDaily", countBonusDaily);
                    ObscuredPrefs.Save();
                    // The reward follows the new day number: reaching 2 gives 2000 coins, 3 gives
                    // 4000 coins and a ticket, and anything higher gives 7000 coins and two
                    // tickets. Coins are added to the stored balance, and many then takes the sum.
                    if (countBonusDaily == 2)
                    {
                        many = ObscuredPrefs.GetInt("Many") + 2000;
                        ObscuredPrefs.SetInt("Many", many);
                    }
                    else
                    {
                        if (countBonusDaily == 3)
                        {
                            ticket++;
                            ObscuredPrefs.SetInt("ticket", ticket);
                            many = ObscuredPrefs.GetInt("Many") + 4000;
                            ObscuredPrefs.SetInt("Many", many);
                        }
                        else
                        {
                            if (countBonusDaily > 3)
                            {
                                ticket = ticket + 2;
                                ObscuredPrefs.SetInt("ticket", ticket);
                                many = ObscuredPrefs.GetInt("Many") + 7000;
                                ObscuredPrefs.SetInt("Many", many);
                            }
                        }
                    }
                    ObscuredPrefs.Save();



                }
            }
            x = Screen.width * 0.35f;
            GUI.Box(new Rect(x - Screen.width * 0.005f, y - Screen.width * 0.005f, Screen.width * 0.31f, Screen.width * 0.41f), string.Empty, stlLightFon);

            //row2
            GUI.Box(new Rect(x, y + Screen.width * 0.05f, Screen.width * 0.3f, Screen.width * 0.15f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x, y + Screen.width * 0.3f, Screen.width * 0.3f, Screen.width * 0.1f), string.Empty, stlBlackFon);
            // The later cards' day numbers are worked out from countBonusDaily, not stored.
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.05f), langManager.GetTextValue("txtDay") + " " + (countBonusDaily + 1), stlRuletkaManyText);
            GUI.Box(new Rect(x + Screen.width * 0.075f, y + Screen.width * 0.05f, Screen.width * 0.15f, Screen.width * 0.15f), string.Empty, stlDailyBonusImg);
            GUI.Box(new Rect(x, y + Screen.width * 0.2f, Screen.width * 0.3f, Screen.width * 0.05f), ticketBonus2, stlRuletkaManyText);
            GUI.Box(new Rect(x, y + Screen.width * 0.25f, Screen.width * 0.3f, Screen.width * 0.05f), dayliBonus2, stlBonusMany);
            GUI.Box(new Rect(x, y + Screen.width * 0.3f, Screen.width * 0.3f, Screen.width * 0.1f), timer2, stlRuletkaManyText);


            x = Screen.width * 0.675f;
            GUI.Box(new Rect(x - Screen.width * 0.005f, y - Screen.width * 0.005f, Screen.width * 0.31f, Screen.width * 0.41f), string.Empty, stlLightFon);
            //row3
            GUI.Box(new Rect(x, y + Screen.width * 0.05f, Screen.width * 0.3f, Screen.width * 0.15f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x, y + Screen.width * 0.3f, Screen.width * 0.3f, Screen.width * 0.1f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(x, y, Screen.width * 0.3f, Screen.width * 0.05f), langManager.GetTextValue("txtDay") + " " + (countBonusDaily + 2), stlRuletkaManyText);
            GUI.Box(new Rect(x + Screen.width * 0.075f, y + Screen.width * 0.05f, Screen.width * 0.15f, Screen.width * 0.15f), string.Empty, stlDailyBonusImg);
            GUI.Box(new Rect(x, y + Screen.width * 0.2f, Screen.width * 0.3f, Screen.width * 0.05f), ticketBonus3, stlRuletkaManyText);
            GUI.Box(new Rect(x, y + Screen.width * 0.25f, Screen.width * 0.3f, Screen.width * 0.05f), dayliBonus3, stlBonusMany);
            GUI.Box(new Rect(x, y + Screen.width * 0.3f, Screen.width * 0.3f, Screen.width * 0.1f), timer3, stlRuletkaManyText);

        }
        /// <summary>
        /// Draws the roulette strip: six tiles at x = w1..w6, a marker dot at each tile's left
        /// edge, and a fixed arrow at the screen centre. While idle, Back and Spin are shown. Spin
        /// spends a ticket, draws randomGift, resets the speed and tile positions, and leaves the
        /// animation to Update. With no tickets, Spin and the ticket bar both broadcast a 3-ticket
        /// purchase.
        /// </summary>
        void RuletkaScreen()
        {
            GUI.Box(new Rect(0, Screen.height * 0.08f, Screen.width, Screen.height * 0.82f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(0, (Screen.height - Screen.width * 0.2f) / 2 - Screen.height * 0.05f, Screen.width, Screen.height * 0.05f), string.Empty, stlRouletePlane);
            GUI.Box(new Rect(0, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.2f, Screen.width, Screen.height * 0.05f), string.Empty, stlRouletePlane);
            if (!rotRoulete)
            {

                if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnBack"), stlButtonBack))
                {
                    SoundPlay("click", true);
                    startScreen = true;
                    ruletkaScreen = false;
                }

                if (GUI.Button(new Rect(Screen.width - Screen.height * 0.35f, Screen.height * 0.9f, Screen.height * 0.35f, Screen.height * 0.1f), langManager.GetTextValue("btnRot"), stlButtonStart))
                {
                    SoundPlay("click", true);
                    if (ticket > 0)
                    {
                        ticket--;
                        ObscuredPrefs.SetInt("ticket", ticket);
                        ObscuredPrefs.Save();
                        rotRoulete = true;
                        // Random.Range with int arguments leaves out the upper bound, so a spin
                        // lasts 30 to 49 tile wraps.
                        randomGift = UnityEngine.Random.Range(30, 50);
                        randomGiftStart = randomGift;
                        coofRot = coofRotStart;
                        w1 = 0; w2 = Screen.width * 0.2f; w3 = Screen.width * 0.4f; w4 = Screen.width * 0.6f; w5 = Screen.width * 0.8f; w6 = Screen.width;
                    }
                    else
                    {
                        Messenger<string>.Broadcast("buy", "3tickets");
                    }
                }
            }
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.9f, Screen.height * 1f, Screen.height * 0.1f), langManager.GetTextValue("txtBonusGame"), stlRuletkaName);
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.24f, Screen.height * 0.8f, Screen.height * 0.48f, Screen.height * 0.08f), string.Empty, stlBuyBilet);
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.16f, Screen.height * 0.8f, Screen.height * 0.18f, Screen.height * 0.08f), langManager.GetTextValue("txtTicket"), stlBuyBiletName);
            GUI.Box(new Rect(Screen.width * 0.5f, Screen.height * 0.8f, Screen.height * 0.14f, Screen.height * 0.08f), " " + ticket, stlBuyBiletNameGreen);
            if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.24f, Screen.height * 0.8f, Screen.height * 0.48f, Screen.height * 0.08f), string.Empty, stlEmpty))
            {
                SoundPlay("click", true);
                Messenger<string>.Broadcast("buy", "3tickets");
            }
            // ruletka

            GUI.Box(new Rect(w1, (Screen.height - Screen.width * 0.2f) / 2, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, stlRuletkaFon1);
            GUI.Box(new Rect(w1 + Screen.width * 0.05f, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.01f, Screen.width * 0.1f, Screen.width * 0.1f), string.Empty, stlRuletkaMany);
            // Prizes as drawn: w1 10,000, w2 2,000, w3 free car, w4 1 ticket, w5 20,000, w6 1,000.
            // GetGift's cases 1, 2, 3, 4, 5 and 0 pay out in that same order, so changing a label
            // here means changing the matching case.
            GUI.Box(new Rect(w1, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.13f, Screen.width * 0.2f, Screen.width * 0.05f), "10,000", stlRuletkaManyText);

            GUI.Box(new Rect(w2, (Screen.height - Screen.width * 0.2f) / 2, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, stlRuletkaFon2);
            GUI.Box(new Rect(w2 + Screen.width * 0.05f, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.01f, Screen.width * 0.1f, Screen.width * 0.1f), string.Empty, stlRuletkaMany);
            GUI.Box(new Rect(w2, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.13f, Screen.width * 0.2f, Screen.width * 0.05f), "2,000", stlRuletkaManyText);

            GUI.Box(new Rect(w3, (Screen.height - Screen.width * 0.2f) / 2, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, stlRuletkaFon3);
            GUI.Box(new Rect(w3 + Screen.width * 0.05f, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.01f, Screen.width * 0.1f, Screen.width * 0.1f), string.Empty, stlRuletkaCar);
            GUI.Box(new Rect(w3, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.13f, Screen.width * 0.2f, Screen.width * 0.05f), langManager.GetTextValue("txtFreeCar"), stlRuletkaCarText);

            GUI.Box(new Rect(w4, (Screen.height - Screen.width * 0.2f) / 2, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, stlRuletkaFon4);
            GUI.Box(new Rect(w4 + Screen.width * 0.05f, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.01f, Screen.width * 0.1f, Screen.width * 0.1f), string.Empty, stlRuletkaTicket);
            GUI.Box(new Rect(w4, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.13f, Screen.width * 0.2f, Screen.width * 0.05f), "1", stlRuletkaManyText);

            GUI.Box(new Rect(w5, (Screen.height - Screen.width * 0.2f) / 2, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, stlRuletkaFon5);
            GUI.Box(new Rect(w5 + Screen.width * 0.05f, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.01f, Screen.width * 0.1f, Screen.width * 0.1f), string.Empty, stlRuletkaMany);
            GUI.Box(new Rect(w5, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.13f, Screen.width * 0.2f, Screen.width * 0.05f), "20,000", stlRuletkaManyText);

            // The sixth tile reuses the third tile's background style.
            GUI.Box(new Rect(w6, (Screen.height - Screen.width * 0.2f) / 2, Screen.width * 0.2f, Screen.width * 0.2f), string.Empty, stlRuletkaFon3);
            GUI.Box(new Rect(w6 + Screen.width * 0.05f, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.01f, Screen.width * 0.1f, Screen.width * 0.1f), string.Empty, stlRuletkaMany);
            GUI.Box(new Rect(w6, (Screen.height - Screen.width * 0.2f) / 2 + Screen.width * 0.13f, Screen.width * 0.2f, Screen.width * 0.05f), "1,000", stlRuletkaManyText);

            GUI.Box(new Rect(w1 - Screen.width * 0.005f, (Screen.height - Screen.width * 0.15f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w1 - Screen.width * 0.005f, (Screen.height + Screen.width * 0.14f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);

            GUI.Box(new Rect(w6 - Screen.width * 0.005f, (Screen.height - Screen.width * 0.15f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w6 - Screen.width * 0.005f, (Screen.height + Screen.width * 0.14f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);

            GUI.Box(new Rect(w5 - Screen.width * 0.005f, (Screen.height - Screen.width * 0.15f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w5 - Screen.width * 0.005f, (Screen.height + Screen.width * 0.14f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w4 - Screen.width * 0.005f, (Screen.height - Screen.width * 0.15f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w4 - Screen.width * 0.005f, (Screen.height + Screen.width * 0.14f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w3 - Screen.width * 0.005f, (Screen.height - Screen.width * 0.15f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w3 - Screen.width * 0.005f, (Screen.height + Screen.width * 0.14f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w2 - Screen.width * 0.005f, (Screen.height - Screen.width * 0.15f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);
            GUI.Box(new Rect(w2 - Screen.width * 0.005f, (Screen.height + Screen.width * 0.14f) / 2, Screen.width * 0.01f, Screen.width * 0.01f), string.Empty, stlRuletkaZakl);

            // Fixed pointer above the strip at the horizontal centre.
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.05f, (Screen.height - Screen.width * 0.2f) / 2 - Screen.height * 0.05f, Screen.height * 0.1f, Screen.height * 0.1f), string.Empty, stlArrowRoulete);
        }
        /// <summary>
        /// Respawns the car for the shown slot and loads its state. It refreshes coins, removes
        /// every object tagged car, spawns cars[numberCar - 1] at respawn (every call here passes
        /// numberCar as i), then reads or creates carOpenN and the three upgrade levels for slot i.
        /// It saves the slot as selected only when unlocked, recomputes the bars and switches back
        /// to the main camera.
        /// </summary>
        void GetCar(int i)
        {
            GetMany();

            GameObject[] oldCars = GameObject.FindGameObjectsWithTag("car");
            foreach (GameObject oldCar in oldCars)
            {
                // Deactivated first because Destroy takes effect only at the end of the frame, so
                // without this the old car would stay active beside the new one until then.
                oldCar.SetActive(false);
                Destroy(oldCar);
            }
            // instance and controll car
            carNow = Instantiate(cars[numberCar - 1], respawn.position, respawn.rotation) as GameObject;

            // Slot 1's instance is shrunk by 0.1 on each axis; a scale of 1 becomes 0.9.
            if (i == 1)
            {
                carNow.transform.localScale -= new Vector3(0.1f, 0.1f, 0.1f);
            }


            // A missing key means the slot was never bought, so it is created as locked. Start set
            // slot 1 open, and OpenCar may have unlocked others.
            if (!ObscuredPrefs.HasKey("carOpen" + i))
            {
                ObscuredPrefs.SetBool("carOpen" + i, false);
                ObscuredPrefs.Save();
                carOpen = false;
            }
            else
            {
                carOpen = ObscuredPrefs.GetBool("carOpen" + i);
            }


            RCCCarControllerV2 rcc = carNow.GetComponent<RCCCarControllerV2>();
            // Base stats come from the new instance's controller values, truncated to int, before
            // any upgrade is counted.
            carSpeed = (int)rcc.maxspeed;
            carPower = (int)rcc.engineTorque;
            carBrake = (int)rcc.brake;


            if (!ObscuredPrefs.HasKey("carSpeed" + i))
            {
                ObscuredPrefs.SetInt("carSpeed" + i, 0);
                ObscuredPrefs.Save();
                carSpeedUpgrade = 0;
            }
            else
            {
                carSpeedUpgrade = ObscuredPrefs.GetInt("carSpeed" + i);
            }
            if (!ObscuredPrefs.HasKey("carPower" + i))
            {
                ObscuredPrefs.SetInt("carPower" + i, 0);
                ObscuredPrefs.Save();
                carPowerUpgrade = 0;
            }
            else
            {
                carPowerUpgrade = ObscuredPrefs.GetInt("carPower" + i);
            }
            if (!ObscuredPrefs.HasKey("carBrake" + i))
            {
                ObscuredPrefs.SetInt("carBrake" + i, 0);
                ObscuredPrefs.Save();
                carBrakeUpgrade = 0;
            }
            else
            {
                carBrakeUpgrade = ObscuredPrefs.GetInt("carBrake" + i);
            }
            if (carOpen)
            {
                // Only unlocked cars become the saved selection, which the Back and Escape paths
                // fall back to.
                ObscuredPrefs.SetInt("selectedCar", i);
                ObscuredPrefs.Save();


            }
            SetCoofCar();
            SetActiveCam(true);


        }
        /// <summary>
        /// Turns stats into bar fractions: the base value times (1 + 0.1 per upgrade level),
        /// divided by a fixed full-bar value. Example: maxspeed 50 at speed level 2 gives 50 * 1.2
        /// / 70 ≈ 0.857 of the bar; torque 2000 at level 0 gives 2000 / 2200 ≈ 0.909. Only the
        /// fraction fields change here.
        /// </summary>
        void SetCoofCar()
        {
            float fullBarSpeed = 70;
            float fullBarPower = 2200;
            float fullBarBrake = 9000;

            coofSpeed = ((int)carSpeed * (1 + 0.1f * carSpeedUpgrade)) / fullBarSpeed;
            coofPower = ((int)carPower * (1 + 0.1f * carPowerUpgrade)) / fullBarPower;
            coofBrake = ((int)carBrake * (1 + 0.1f * carBrakeUpgrade)) / fullBarBrake;
        }
        /// <summary>
        /// Handles Escape as a back key, checking the screens in a fixed order of priority: from
        /// the start screen it opens the exit dialog, and from the others it does what their Back
        /// buttons do, with the coin shop going back to nowScreen. It then moves a running roulette
        /// spin forward and re-checks the daily-bonus state every frame.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape on the start screen runs the same clean-up as leaving the car screen,
                // then clears startScreen and shows the exit dialog.
                if (startScreen)
                {
                    SetActiveCam(true);
                    SoundPlay("click", true);
                    Messenger<int>.Broadcast("chosePoint", 1);
                    startScreen = false;
                    exitGameScreen = true;
                    carScreen = false;
                    upgradeScreen = false;
                    if (!carOpen)
                    {
                        numberCar = ObscuredPrefs.GetInt("selectedCar");
                        GetCar(numberCar);
                    }
                    goToBuyMany = false;
                }
                else
                {
                    // Leaving settings by Escape saves and applies them, as the Back button does.
                    if (settingsScreen)
                    {
                        settingsScreen = false;
                        startScreen = true;
                        SetSettings();
                    }
                    else
                    {
                        if (ruletkaScreen)
                        {
                            ruletkaScreen = false;
                            startScreen = true;
                        }
                        else
                        {
                            // Escape from the level screen goes back to the car screen without
                            // respawning the car.
                            if (levelScreen)
                            {
                                levelScreen = false;
                                carScreen = true;
                            }
                            else
                            {
                                if (carScreen)
                                {
                                    SetActiveCam(true);
                                    SoundPlay("click", true);
                                    Messenger<int>.Broadcast("chosePoint", 1);
                                    startScreen = true;
                                    carScreen = false;
                                    upgradeScreen = false;
                                    if (!carOpen)
                                    {
                                        numberCar = ObscuredPrefs.GetInt("selectedCar");
                                        GetCar(numberCar);
                                    }
                                    goToBuyMany = false;
                                }
                                else
                                {
                                    if (exitGameScreen)
                                    {
                                        exitGameScreen = false;
                                        startScreen = true;
                                    }
                                    else
                                    {
                                        if (buyManyScreen)
                                        {
                                            paidCoins = true;
                                            buyManyScreen = false;
                                            switch (nowScreen)
                                            {
                                                case 1:
                                                    startScreen = true;
                                                    break;
                                                case 2:
                                                    carScreen = true;
                                                    break;
                                                case 3:
                                                    levelScreen = true;
                                                    break;
                                                case 4:
                                                    ruletkaScreen = true;
                                                    break;
                                                case 5:
                                                    settingsScreen = true;
                                                    break;
                                                case 6:
                                                    dailyBonusScreen = true;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            if (dailyBonusScreen)
                                            {
                                                dailyBonusScreen = false;
                                                startScreen = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Spin animation. Speed falls with the wraps left: coofRot = 3000 * randomGift /
            // randomGiftStart, recomputed only while it is above 150, so it settles at or below
            // 150 for the last wraps. Example: with a start of 40, after 38 wraps randomGift is 2
            // and the speed is 150 px/s, which then stays fixed until the spin ends.
            if (rotRoulete)
            {
                if (coofRot > 150)
                {
                    // The cast to float comes before the division; integer division would give 0
                    // once randomGift drops below randomGiftStart.
                    coofRot = coofRotStart * ((float)(int)randomGift / (int)randomGiftStart);
                }
                w1 -= Time.deltaTime * coofRot;
                w2 -= Time.deltaTime * coofRot;
                w3 -= Time.deltaTime * coofRot;
                w4 -= Time.deltaTime * coofRot;
                w5 -= Time.deltaTime * coofRot;
                w6 -= Time.deltaTime * coofRot;
                // When a tile is fully past the left edge (beyond -0.2 width), it moves to the
                // right edge and all six positions are reset to exact multiples of 0.2 width in
                // strip order, so any fraction of a step left over from frame movement is dropped.
                // Each wrap uses up one unit of randomGift; the five blocks below do the same for
                // the other tiles.
                if (w1 < -Screen.width * 0.2f)
                {
                    randomGift--;
                    w1 = Screen.width;
                    w6 = Screen.width * 0.8f;
                    w5 = Screen.width * 0.6f;
                    w4 = Screen.width * 0.4f;
                    w3 = Screen.width * 0.2f;
                    w2 = 0;
                }
                if (w2 < -Screen.width * 0.2f)
                {
                    randomGift--;
                    w2 = Screen.width;
                    w1 = Screen.width * 0.8f;
                    w6 = Screen.width * 0.6f;
                    w5 = Screen.width * 0.4f;
                    w4 = Screen.width * 0.2f;
                    w3 = 0;
                }
                if (w3 < -Screen.width * 0.2f)
                {
                    randomGift--;
                    w3 = Screen.width;
                    w2 = Screen.width * 0.8f;
                    w1 = Screen.width * 0.6f;
                    w6 = Screen.width * 0.4f;
                    w5 = Screen.width * 0.2f;
                    w4 = 0;
                }
                if (w4 < -Screen.width * 0.2f)
                {
                    randomGift--;
                    w4 = Screen.width;
                    w3 = Screen.width * 0.8f;
                    w2 = Screen.width * 0.6f;
                    w1 = Screen.width * 0.4f;
                    w6 = Screen.width * 0.2f;
                    w5 = 0;
                }
                if (w5 < -Screen.width * 0.2f)
                {
                    randomGift--;
                    w5 = Screen.width;
                    w4 = Screen.width * 0.8f;
                    w3 = Screen.width * 0.6f;
                    w2 = Screen.width * 0.4f;
                    w1 = Screen.width * 0.2f;
                    w6 = 0;
                }
                if (w6 < -Screen.width * 0.2f)
                {
                    randomGift--;
                    w6 = Screen.width;
                    w5 = Screen.width * 0.8f;
                    w4 = Screen.width * 0.6f;
                    w3 = Screen.width * 0.4f;
                    w2 = Screen.width * 0.2f;
                    w1 = 0;
                }
                // The spin ends in the frame of the last wrap, and GetGift chooses the prize from
                // randomGiftStart alone.
                if (randomGift == 0)
                {
                    rotRoulete = false;
                    GetGift();
                }
            }
            // Runs every frame whatever the screen, so getBonus and the timers stay current.
            ControlTime();
        }
        /// <summary>
        /// Picks the prize as (randomGiftStart + 3) mod 6, written with integer division. Example:
        /// a start of 35 gives 38 - 36 = 2, 2000 coins; 36 gives 39 - 36 = 3, a free car; 43 gives
        /// 46 - 42 = 4, one ticket. Coins are added to many and saved, a ticket is added and saved,
        /// or OpenCar unlocks a slot.
        /// </summary>
        void GetGift()
        {
            int gift = randomGiftStart + 3 - (randomGiftStart + 3) / 6 * 6;
            int manyGift = 0;
            switch (gift)
            {
                case 0:
                    manyGift = 1000;
                    break;
                case 1:
                    manyGift = 10000;
                    break;
                case 2:
                    manyGift = 2000;
                    break;
                case 3:
                    OpenCar();
                    break;
                case 4:
                    ticket++;
                    ObscuredPrefs.SetInt("ticket", ticket);
                    ObscuredPrefs.Save();
                    break;
                case 5:
                    manyGift = 20000;
                    break;
            }
            // Coins are added to the balance held in many; only a missing key starts the saved
            // balance at the prize.
            if (manyGift > 0)
            {
                if (!ObscuredPrefs.HasKey("Many"))
                {
                    ObscuredPrefs.SetInt("Many", manyGift);
                    many = manyGift;
                }
                else
                {
                    ObscuredPrefs.SetInt("Many", manyGift + many);
                    many = many + manyGift;
                }
                ObscuredPrefs.Save();
            }
        }
        /// <summary>
        /// Unlocks the lowest-numbered slot that is locked or has no carOpen key yet, then stops;
        /// if every slot is already open, only the saves run. The final Save stores the write made
        /// just before the break.
        /// </summary>
        void OpenCar()
        {
            for (int i = 1; i <= cars.Length; i++)
            {
                bool carOpenNow = false;
                if (!ObscuredPrefs.HasKey("carOpen" + i))
                {
                    ObscuredPrefs.SetBool("carOpen" + i, true);
                    break;
                }
                else
                {
                    carOpenNow = ObscuredPrefs.GetBool("carOpen" + i);
                    if (!carOpenNow)
                    {
                        ObscuredPrefs.SetBool("carOpen" + i, true);
                        break;
                    }
                }
                ObscuredPrefs.Save();
            }
            ObscuredPrefs.Save();

        }
        /// <summary>
        /// No-money dialog drawn over the car screen. No closes it. Yes asks for an ad check and
        /// opens the coin shop with nowScreen 2, so closing the shop returns to the car screen.
        /// </summary>
        void GoToBuyMany()
        {
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.35f, Screen.height * 1f, Screen.height * 0.4f), string.Empty, stlLightFon);
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.495f, Screen.height * 0.355f, Screen.height * 0.99f, Screen.height * 0.39f), string.Empty, stlBlackFon);
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.495f, Screen.height * 0.355f, Screen.height * 0.99f, Screen.height * 0.08f), string.Empty, stlPlaneBlack);
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.485f, Screen.height * 0.355f, Screen.height * 0.99f, Screen.height * 0.08f), langManager.GetTextValue("txtNoMany"), stlSettingName);
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.435f, Screen.height * 1f, Screen.height * 0.2f), langManager.GetTextValue("txtBuyMany"), stlRealyExit);
            if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * 0.21f, Screen.height * 0.63f, Screen.height * 0.2f, Screen.height * 0.1f), langManager.GetTextValue("btnNo"), stlNo))
            {
                goToBuyMany = false;
            }
            if (GUI.Button(new Rect(Screen.width * 0.5f + Screen.height * 0.01f, Screen.height * 0.63f, Screen.height * 0.2f, Screen.height * 0.1f), langManager.GetTextValue("btnYes"), stlYes))
            {
                Messenger<string>.Broadcast("adsAction", "can show video");
                goToBuyMany = false;
                upgradeScreen = false;
                carScreen = false;
                buyManyScreen = true;
                nowScreen = 2;

            }
        }
        //sound
        void SoundInst()
        {
            // Creates four 2D sources under this object; the rotation and music sources loop.
            // Music starts here only when enabled; after that the settings toggle starts and stops
            // it.
            clickSound = CreateAudioSource("clickSound", 5f, 0.8f, clickClip, false, false, false);
            rotSound = CreateAudioSource("rotSound", 5f, 1f, rotClip, true, false, false);
            winSound = CreateAudioSource("winSound", 5f, 1f, winClip, false, false, false);
            musicSound = CreateAudioSource("musicSound", 5f, 1f, musicClip, true, false, false);
            if (music)
            {
                musicSound.Play();
            }
        }
        /// <summary>
        /// Makes a child GameObject at this object's position and rotation, adds an AudioSource and
        /// configures it. spatialBlend 0 makes the sound 2D, so its distance falloff has no effect.
        /// playNow starts it at once, and destroyAfterFinished destroys the object after the clip's
        /// length, which needs a clip assigned.
        /// </summary>
        public AudioSource CreateAudioSource(string audioName, float minDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
        {
            // Create an empty game object
            GameObject go = new GameObject(audioName);
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            go.transform.parent = transform;
            // Create the AudioSource component
            go.AddComponent<AudioSource>();

            // Set the AudioSource attributes
            go.GetComponent<AudioSource>().minDistance = minDistance;
            go.GetComponent<AudioSource>().volume = volume;
            go.GetComponent<AudioSource>().clip = audioClip;
            go.GetComponent<AudioSource>().loop = loop;
            go.GetComponent<AudioSource>().spatialBlend = 0.0f;
            if (playNow)
            {
                go.GetComponent<AudioSource>().Play();
            }
            if (destroyAfterFinished)
            {
                Destroy(go, audioClip.length);
            }
            // Finally return the AudioSource so that it can be modified in future if needed.
            return go.GetComponent<AudioSource>();
        }
        /// <summary>
        /// Plays a named effect when sound is on. For rotRolutka, playStop false stops the loop
        /// whatever the sound flag says; for the other names playStop is ignored. Unknown names do
        /// nothing.
        /// </summary>
        void SoundPlay(string nameSound, bool playStop)
        {
            switch (nameSound)
            {
                case "click":
                    if (sound)
                    {
                        clickSound.Play();
                    }
                    break;
                case "rotRolutka":
                    if (playStop)
                    {
                        if (sound)
                        {
                            rotSound.Play();
                        }
                    }
                    else
                    {
                        rotSound.Stop();
                    }
                    break;
                case "win":
                    if (sound)
                    {
                        winSound.Play();
                    }
                    break;
            }
        }
        /// <summary>
        /// Switches to the loading overlay and starts the scene load. Clearing levelScreen removes
        /// the map buttons, so they cannot start a second load.
        /// </summary>
        void Loading()
        {

            loadScreen = true;
            levelScreen = false;
            // Started by name as a string, so the string must match the coroutine method's name
            // exactly.
            StartCoroutine("launchLevel");
        }

        void LoadScreen()
        {

            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, stlBlackFon);
            GUI.Box(new Rect(Screen.width * 0.5f - Screen.height * 0.5f, Screen.height * 0.4f, Screen.height, Screen.height * 0.2f), langManager.GetTextValue("txtLoading"), stlRuletkaName);

        }
        /// <summary>
        /// Yields one frame at a time until the async load reports done; the loaded scene is used
        /// as Unity sets it up.
        /// </summary>
        IEnumerator launchLevel()
        {
            AsyncOperation async = Application.LoadLevelAsync(nameLevel);
            while (!async.isDone)
            {
                yield return true;

            }
        }
        /// <summary>
        /// Saves the popup answer, then quits in every case. Rated and declined store
        /// AnswerRateGame false, so the like question is not asked again; remind stores true,
        /// keeping it possible on a later exit.
        /// </summary>
        void OnRatePopUpClose(AndroidDialogResult result)
        {
            switch (result)
            {
                case AndroidDialogResult.RATED:
                    ObscuredPrefs.SetBool("AnswerRateGame", false);
                    ObscuredPrefs.Save();
                    break;
                case AndroidDialogResult.REMIND:
                    Debug.Log("REMIND button pressed");
                    ObscuredPrefs.SetBool("AnswerRateGame", true);
                    ObscuredPrefs.Save();
                    break;
                case AndroidDialogResult.DECLINED:
                    ObscuredPrefs.SetBool("AnswerRateGame", false);
                    ObscuredPrefs.Save();
                    break;
            }
            Application.Quit();
        }

    }

}
