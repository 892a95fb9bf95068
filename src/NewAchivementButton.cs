/*
 * One achievement row in a slidable grid. Update runs every frame and derives the button
 * visibility from two flags: the gain button shows when the achievement is done but not gained,
 * and the share button shows when it is done and gained. Neither shows while it is not done.
 * Clicking gain marks the achievement gained in the profile and sets the flag, so the share button
 * replaces the gain button on the next frame.
 */
using UnityEngine;

public class NewAchivementButton : ContainerElementBase {
	public UILocalize achivementName;
	public ButtonGainAchivement achivementGainbtn;
	public ButtonShareAchivement achivementSharebtn;
	public AchivementButton achivementbtn;
	public static Color DoneColor = new Color(0.698039f, 0.866666f, 0.494117f);

	private Achievement achievement;

	private bool done;
	private bool gained;
    private AchievementName aName;

	public override void Init() {

	}
	
    void OnGainAchivementBtnClick(UnityBehaviour sender) {
		Profile.Current.GainAchivement(aName);
        gained = true;
    }

    /// <summary>
    /// The row can be refilled for another achievement; remove-then-add keeps exactly one gain
    /// handler. The same achievement is also handed to both child buttons.
    /// </summary>
    public void SetAchievement(Achievement achievement, AchievementName name, bool doneAchivement = false, bool gainedAchivement = false) {
		this.achievement = achievement;
		achivementbtn.SetAchievement(achievement, doneAchivement);
		achivementName.key = achievement.LocalizedName;
		done = doneAchivement;
		gained = gainedAchivement;
		achivementGainbtn.OnClickEvent -= OnGainAchivementBtnClick;
		achivementGainbtn.OnClickEvent += OnGainAchivementBtnClick;
        aName = name;

        achivementGainbtn.SetAchievement(achievement);
        achivementSharebtn.SetAchivement(achievement);
	}
	void Update() {
		if(done) {
			if(gained) {
                achivementGainbtn.gameObject.SetActive(false);
                achivementSharebtn.gameObject.SetActive(true);
			} else {
				achivementGainbtn.gameObject.SetActive(true);
				achivementSharebtn.gameObject.SetActive(false);
			}
		} else {
            achivementGainbtn.gameObject.SetActive(false);
            achivementSharebtn.gameObject.SetActive(false);
		}
	}
	protected override void OnClick() {

	}

    private UIDragObject drag;

    void OnEnable() {
        FindDragTarget();
    }

    void Start() {
        FindDragTarget();
    }

    /// <summary>
    /// The drag component is looked up once and cached; it moves the parent (the grid) and is
    /// enabled by the grid's global drag flag. It runs from both OnEnable and Start, so the flag is
    /// re-read each time the row is enabled.
    /// </summary>
    private void FindDragTarget()
    {
        if (drag == null)
            drag = GetComponent<UIDragObject>();
        if (drag != null)
        {
            drag.target = transform.parent;
            drag.enabled = GridSlidable.DragEnabled;
        }
    }

	/// <summary>
	/// Press state is shared with the grid through a static flag after the base handling runs.
	/// </summary>
	protected override void OnPress(bool pressed) {
		base.OnPress(pressed);
		
		GridSlidable.isPressed = pressed;
	}
}
