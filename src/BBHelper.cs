using UnityEngine;
using System.Collections.Generic;
using ExtensionMethods;


    public class HelperEventContainer
    {
        public HelperEvents EventName;
        /// <summary>
        /// -1 means no delay; Show always queues with -1.
        /// </summary>
        public int delayFromStrart = -1; 
        public bool activePause = false;

        public HelperEventContainer(HelperEvents name, int delay, bool activePause)
        {
            this.EventName = name;
            this.delayFromStrart = delay;
            this.activePause = activePause;
        }

        public string Serialize()
        {
            // Format is "type:delay:pause;", for example "3:-1:True;". The trailing ';' separates
            // entries, so the caller must split on it before Deserialize, or the bool field will
            // not parse.
            return ((int)EventName).ToString()+":"+delayFromStrart.ToString()+":"+activePause.ToString()+";";
        }

        public static HelperEventContainer Deserialize(string serialized)
        {
            // RemoveEmptyEntries means an empty field shifts the rest left, so "3::True" yields
            // only two entries and is rejected.
            string[] workingArray = (serialized.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries));
            if (workingArray.Length < 3)
            {
                Debug.LogWarning("Warning: cannot parse helper event cause split of: \"" + serialized + "\" return less than 3 entries");
                return null;
            }

            HelperEvents eventType = HelperEvents.BigEyes_BreakIn;

            int eventTypeInt = -1;
            int eventDelay = -1;
            bool activePause = false;

            if (int.TryParse(workingArray[0], out eventTypeInt))
            {
                // Any integer is accepted and cast without a range check, so a number outside
                // HelperEvents still yields a container.
                eventType = (HelperEvents)(eventTypeInt);
            }
            else
            {
                Debug.LogWarning("Warning: cannot parse  helper event  type: \"" + workingArray[0] + "\"");
                return null;
            }
            if (!int.TryParse(workingArray[1], out eventDelay))
            {
                Debug.LogWarning("Warning: cannot parse  helper event count: \"" + workingArray[1] + "\"");
                return null;
            }
            if (!bool.TryParse(workingArray[2], out activePause))
            {
                Debug.LogWarning("Warning: cannot parse  helper event active pause: \"" + workingArray[2] + "\"");
                return null;
            }

            return new HelperEventContainer(eventType, eventDelay, activePause);
        }
    }
    
    public class BBHelper : UnityBehaviour 
    {
		/// <summary>
		/// The scroll speed holds the distance which is travelled after 1 second
		/// </summary>
		public float albaSpeedDown = 320;

		/// <summary>
		/// The alba max height holds the maximal distance which alba can travel down
		/// </summary>
		public float albaMaxDistanceDown = 160f;
		
		/// <summary>
		/// The bg scroll speed holds the speed which is able to move the bg
		/// </summary>
		public float bgTextSlideSpeed = 100f;
		
		/// <summary>
		/// The bg max height holds the amount the bg will move down and is the distance which alba has to travel
		/// </summary>
		public float bgTextSlideMaxDistance = 100f;

		/// <summary>
		/// Will get overridden on show, holds the height until the bg should fully appear
		/// </summary>
		private float bgTextMaxHeight = 100f;
		
		/// <summary>
		/// The alpha max time holds the time it takes to fade as text in seconds
		/// </summary>
		private float maxTextAppearTime = 0.5f;

		private float scrollMaxXScale = 745f;
        
		/// <summary>
		/// The help text.
		/// </summary>
		public UILabel helpText;

		/// <summary>
		/// The help text background.
		/// </summary>
		public UISprite helpTextBg;

		/// <summary>
		/// The alba sprite.
		/// </summary>
		public UISprite albaSprite;

		/// <summary>
		/// The button ok.
		/// </summary>
		public Transform buttonOk;

		/// <summary>
		/// The button hide forever.
		/// </summary>
		public Transform buttonHideForever;

		/// <summary>
		/// The text parent : a transform that is the parent of bage, scroll and text. 
		/// </summary>
		public Transform TextParent;

        private static bool activePauseWasSet = false;
        private static List<HelperEventContainer> MessagesStack = new List<HelperEventContainer>();

		/// <summary>
		/// Show the specified text.
		/// </summary>
		/// <param name="raw">Text.</param>
		/// <param name="timeToHide">Auto hide after seconds.</param>
		public static void Show(string raw, bool activePause, float timeToHide = 5, HelperType type = HelperType.Alba)
		{
			if (Profile.Current != null && Profile.Current.ShowAlbasHelp)
			{
				// The raw-text form pauses only once the helper is free to show the text.
				if (instance != null && !instance.IsActive)
                {
			        if (activePause)
			        {
			            ActivePause(true);
			        }
                    // A raw-text hint is not queued and records this event key, so Hide removes
                    // that key from the queue instead of a real hint.
                    UnityBehaviour.Active(instance.Transform, true);
                    instance.CancelInvoke();
                    instance.currentEvent = HelperEvents.BigEyes_REKLAMA;
                    instance.BeginUi(raw, timeToHide, type);
				}
			}

		}

        public static void Show(HelperEvents key, bool activePause, float timeToHide = 5, HelperType type = HelperType.Alba)
        {
            // Entering the menu discards every queued hint, so nothing is replayed after leaving a
            // level.
            if(GameStateManager.CurrentState == GameState.Menu)
            {
                MessagesStack.Clear();
                return;
            }
            // && binds tighter than ||, so the tutorial level shows hints even when the profile is
            // missing or has help turned off.
            if ((Profile.Current != null) && (Profile.Current.ShowAlbasHelp) || GameContent.Instance.CurrentLevel == Level.Level0_Education)
            {
                // Hints that do not pause play are dropped, and not queued, while the game runs
                // faster than normal speed.
                if(!activePause && (Time.timeScale > 1))
                {
                    return;
                }

                if (instance != null && !instance.IsActive)
                {
                    if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.InNetworkGame)
                    {
                        if (activePause)
                        {
                            ActivePause(true);
                        }

                        UnityBehaviour.Active(instance.Transform, true);

                        instance.CancelInvoke();
                        instance.currentEvent = key;

                        instance.BeginUi(key.ToString(), timeToHide, type);
                    }
                }

                // Every accepted key is queued, even when the helper is busy and nothing is shown;
                // ContainsKey keeps one entry per event.
                if (!MessagesStack.ContainsKey(key))
                {
                    MessagesStack.Add(new HelperEventContainer(key, -1, activePause));
                }
            }
        }


		/// <summary>
		/// Hide this instance.
		/// </summary>
		public static void Hide()
		{
		    // Only a pause set by this helper is lifted, and lifting it always returns the game to
		    // InGame.
		    if (activePauseWasSet)
		    {
                ActivePause(false);
		    }
			if (instance != null)
			{
				UnityBehaviour.Active(instance.Transform, false);

			    // The shown event leaves the queue only here, so a hint stays queued, and comes
			    // back after a reload, until it has been hidden.
			    MessagesStack.RemoveKey(instance.currentEvent);

			    if (MessagesStack.Count > 0)
			    {
                    // The next queued hint appears 1.5 seconds later, giving the hide a gap before
                    // the next slide-in.
                    instance.Invoke("ShowNextMessageFromStack", 1.5f);
			    }
			}
		}

        public static void ClearMessageStack()
        {
            if (MessagesStack.Count > 0)
            {
                MessagesStack.Clear();
            }
        }

        private void ShowNextMessageFromStack()
        {
            if ((GameStateManager.CurrentState == GameState.InGame) || (GameStateManager.CurrentState == GameState.InNetworkGame))
            {
                // The head of the queue is shown again through Show, which re-runs the state and
                // time-scale checks; if they reject it the entry stays at the head and nothing
                // else is scheduled.
                Show(MessagesStack[0].EventName, MessagesStack[0].activePause);
            }
        }

        private static void ActivePause(bool set)
        {
            if (set)
            {
                // activePauseWasSet is static and single, so overlapping requests collapse into
                // one pause cleared by one Hide.
                GameStateManager.ChangeGameState(GameState.ActivePause);
                activePauseWasSet = true;
            }
            else
            {
                GameStateManager.ChangeGameState(GameState.InGame);
                activePauseWasSet = false;
            }
        }

		/// <summary>
		/// The instance.
		/// </summary>
		private static BBHelper instance;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			// Only the newest helper is kept; an older one is destroyed, and its OnDestroy leaves
			// the new instance in place.
			if (instance != null)
			{
				Destroy (instance.gameObject);
			}
			instance = this;
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
			
			// Stops any pending HideNS or queue timer that would otherwise fire after destruction.
			CancelInvoke();
		}
		
		/// <summary>
		/// The window height holds the current height of alba which changes while she slides down
		/// </summary>
		private float albaWindowCurrentDistance = 0;
		
		/// <summary>
		/// The bg height holds the current height which the bg is moved down
		/// </summary>
		private float bgTextSlideCurrDistance = 0;
		
		/// <summary>
		/// The alpha time holds the current elapsed time since the text started to be visible
		/// </summary>
		private float currTextAppearTime = 0;
		
		/// <summary>
		/// The UI stage.
		/// </summary>
		private int UiStage = 0;

        private HelperEvents currentEvent;

        /// <summary>
        /// Bginses the UI.
        /// </summary>
        /// <param name="key">Full text.</param>
        /// <param name="timeToHide">Auto hide after seconds.</param>
        private void BeginUi(string key, float timeToHide, HelperType type)
		{
			// Resets the per-helper clock so the slide stages start from zero elapsed time.
			TimeManager.Reset(this);

			UiStage = 1;
			albaSprite.fillAmount = 0;

			UnityBehaviour.Active(albaSprite.cachedTransform, false);
			UnityBehaviour.Active(helpTextBg.transform, false);
			UnityBehaviour.Active(helpText.cachedTransform, false);
            UnityBehaviour.Active(buttonOk, false);
            UnityBehaviour.Active(buttonHideForever, false);

		    if (type == HelperType.Alba)
		    {
                albaSprite.spriteName = "Alba";
            }
            else if (type == HelperType.Sergeant)
            {
                albaSprite.spriteName = "Sergeant";
		    }

			albaWindowCurrentDistance = bgTextSlideCurrDistance = 0;
			helpText.text = Localization.Get(key);
            
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(helpText.transform);
            // Panel height is 58% of the text's top edge in local space, at least 100.
            bgTextMaxHeight = this.Transform.InverseTransformPoint(bounds.max).y * 0.58f;
            if (bgTextMaxHeight < 100)
            {
                bgTextMaxHeight = 100;
            }

            // чтобы перспектива не уезжала при длинном тексте
            if (Localization.Get(key).Length >= 125)
            {
                // Long texts of 125 characters or more use integer division: 250 characters give
                // (250 / 25) * 32 = 320.
                bgTextMaxHeight = (Localization.Get(key).Length / 25) * 32;
            }

			currTextAppearTime = 0;

		    // A pausing hint never hides on a timer; it waits for Hide, and the OK buttons appear
		    // only in that case.
		    if (!activePauseWasSet)
		    {
		        Invoke("HideNS", timeToHide);
		    }

		}
		
		/// <summary>
		/// Uis the scroll slide.
		/// </summary>
		private void UiScrollSlide()
		{
			// This stage moves at twice albaSpeedDown, so with 320 and a limit of 745 it lasts
			// about 745 / 640 ≈ 1.16 seconds with nothing visible.
			float speedChangePerFrame = this.albaSpeedDown * TimeManager.DeltaTime(this) * 2;
			albaWindowCurrentDistance += speedChangePerFrame;

			if (albaWindowCurrentDistance >= scrollMaxXScale)
			{
				albaSprite.fillAmount = 0f;
				UiStage = 2;
				albaWindowCurrentDistance = 0;
                UnityBehaviour.Active(albaSprite.cachedTransform, true);
            }
		}
		
		/// <summary>
		/// Uis the alba down.
		/// </summary>
		private void UiAlbaDown()
		{
			float speedChangePerFrame = this.albaSpeedDown * TimeManager.DeltaTime(this);
			albaWindowCurrentDistance += speedChangePerFrame;

			// Fill goes from 0 to 1 over albaMaxDistanceDown: 160 / 320 = 0.5 seconds at the
			// default values.
			albaSprite.fillAmount = Mathf.Lerp(0, 1, albaWindowCurrentDistance / albaMaxDistanceDown);

			if (albaWindowCurrentDistance >= albaMaxDistanceDown)
			{
				albaSprite.fillAmount = 1;
				UiStage = 3;
				UnityBehaviour.Active(helpTextBg.transform, true);
			}
		}
		
		/// <summary>
		/// Uis the bg slide.
		/// </summary>
		private void UiBgSlide()
		{
			float speedChangePerFrame = this.bgTextSlideSpeed * TimeManager.DeltaTime(this);

			bgTextSlideCurrDistance += speedChangePerFrame;

			// The panel stage ends only when both limits are reached, so the larger of
			// bgTextSlideMaxDistance and bgTextMaxHeight decides its length.
			if (bgTextSlideCurrDistance >= bgTextSlideMaxDistance && bgTextSlideCurrDistance >= bgTextMaxHeight)
			{
				helpText.alpha = 0f;
				UnityBehaviour.Active(helpText.cachedTransform, true);
				UiStage = 4;
			}
		}
		
		/// <summary>
		/// Uis the text appear.
		/// </summary>
		private void UiTextAppear()
		{
			currTextAppearTime += TimeManager.DeltaTime(this);
			helpText.alpha = Mathf.Lerp(0, 1, currTextAppearTime/maxTextAppearTime);

			if (currTextAppearTime >= maxTextAppearTime)
			{
				helpText.alpha = 1;
				UiStage = 5;

                // Buttons are placed 30 units below the panel height computed in BeginUi.
                buttonOk.localPosition = new Vector3(buttonOk.localPosition.x, bgTextMaxHeight - 30, buttonOk.localPosition.z);
			    buttonHideForever.localPosition = new Vector3(buttonHideForever.localPosition.x, bgTextMaxHeight - 30, buttonHideForever.localPosition.z);

                if (activePauseWasSet)
                {
                    UnityBehaviour.Active(buttonOk, true);
                    UnityBehaviour.Active(buttonHideForever, true);
                }

			}
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update()
		{
			// Stage 5, and 0 before the first show, do nothing; the helper then waits for Hide.
			if (UiStage == 1)
			{
				UiScrollSlide();
			}
			else if (UiStage == 2)
			{
				UiAlbaDown();
			}
			else if (UiStage == 3)
			{
				UiBgSlide();
			}
			else if (UiStage == 4)
			{
				UiTextAppear();
			}
		}

		/// <summary>
		/// Invoke needs an instance method name, so this forwards to the static Hide.
		/// </summary>
		private void HideNS()
		{
			Hide();
		}

        static string GetSpriteName(HelperType type)
        {
            switch (type)
            {
                case HelperType.Alba:
                    return GameContent.Instance.CurrentLevel == Level.Level1 ? "Katrin" : "Alba";
                case HelperType.Sergeant:
                    return "Sergeant";
            }

            return GameContent.Instance.CurrentLevel == Level.Level1 ? "Katrin" : "Alba";
        }
    }
