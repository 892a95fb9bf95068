/*
 * EMP strike that tells the current wave, if any, to apply an EMP for Info.Duration. The overlay,
 * sound and shader keywords start on the first Update. Once time exceeds Duration, or when the
 * object is destroyed, the object deactivates and the overlay and keyword pair are switched back.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class AircraftWeaponEMP : AircraftSupportWeapon
{
	private float time;
	private bool show;

	public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
	{
		base.Init(owner, from, direction, speed, damage);
		if(MissionManager.CurrentWave != null)
		{
			MissionManager.CurrentWave.AffectEMP(Info.Duration);
		}
		time = 0;
		show = false;
	}

	protected override void Update()
	{
		if(!show)
		{
			ShowEMPEffect();
		}
		time += Time.deltaTime;
		if(time > Info.Duration)
		{
			UnityBehaviour.Active(Transform, false);
			GuiManager.ShowEmpEffect(false);
			Shader.DisableKeyword("EMP_EFF_ON");
			Shader.EnableKeyword("EMP_EFF_OFF");
		}
	}

	private void ShowEMPEffect()
	{
		GuiManager.ShowEmpEffect(true);
		show = true;
		AudioManager.PlayAudioClip(AudioEvent.EMP);
		Shader.EnableKeyword("EMP_EFF_ON");
		Shader.DisableKeyword("EMP_EFF_OFF");
	}

	void OnDestroy()
	{
		GuiManager.ShowEmpEffect(false);
		Shader.DisableKeyword("EMP_EFF_ON");
		Shader.EnableKeyword("EMP_EFF_OFF");
	}
}
