/*
 * Laser strike placed 397 units above the target and pointing straight down, with its up axis
 * turned away from the camera horizontally. It deactivates after Duration. Each frame it scrolls
 * its beam texture and fades the mesh's vertex colours. It damages units and buildings whose
 * colliders enter or stay in its trigger.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class AircraftWeaponLaserbeam : AircraftSupportWeapon
{
	public ParticleSystem groundEffectHit;
	
	public GameObject BeamObject;
	private Mesh mesh;
	private Material LaserBeamMaterial;
	
	public float uvSpeed = 1;
	private Vector2 uvOffset = Vector2.zero;
	
	private Color effColor = Color.white;
	
	public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
	{
		base.Init(owner, from, direction, speed, damage);
		ProjectileType = global::ProjectileType.ACSLaserBeam;
		
		Transform.position = direction + Vector3.up * 397f;
		Vector3 vec = Transform.position - GameViewCamera.MainCameraTransform.position;
		vec.y = 0;
		Transform.rotation = Quaternion.LookRotation(Vector3.down, -vec.normalized);
		uvOffset = Vector2.zero;

		UnityBehaviour.Active(Transform, false, Info.Duration);
		if(groundEffectHit != null)
		{
			groundEffectHit.transform.position = direction;
		    groundEffectHit.Clear();
			groundEffectHit.Play();
		}
		
		// Mesh and material are fetched only on first use and kept when the object is reused; the
		// colour is reset to opaque on every Init.
		if(mesh == null)
		{
			mesh = BeamObject.GetComponent<MeshFilter>().mesh;
		}
		
		if(LaserBeamMaterial == null)
		{
			LaserBeamMaterial = BeamObject.renderer.sharedMaterial;
		}
		
		effColor = Color.white;

		AudioManager.PlayAudioClipAtPosition(AudioEvent.Biglaser, Transform.position, 1000f);
	}	
	
	protected override void Update()
	{
		uvOffset.y += Time.deltaTime * uvSpeed;
		LaserBeamMaterial.mainTextureOffset = uvOffset;
		
		// mesh
		if(mesh != null)
		{
			// Alpha falls as the texture offset grows. For example, with uvSpeed 1 and Duration 4,
			// after 2 seconds the offset is 2 and alpha is 1 - 2/4 = 0.5.
			effColor.a = 1 - uvOffset.y / Info.Duration;
			SetColor(mesh, effColor);
		}
	}
	
	
	private void SetColor(Mesh mesh, Color effColor)
	{
		Color32[] colors = mesh.colors32;
		// A mesh with no vertex colours gets a new array sized to its vertex count, so every
		// vertex receives the colour.
		if(mesh.colors.Length == 0)
		{
			colors = new Color32[mesh.vertexCount];
		}			
		for(int i = 0 ; i < colors.Length ; i++)
		{
			colors[i] = effColor;
		}
		mesh.colors32 = colors;
	}

	private void OnTriggerEnter(Collider other)
	{
		UnitBase unit = other.gameObject.GetComponent<UnitBase>();
		if(unit != null && !unit.IsDead)
		{
			unit.Hit(Info.Damage * Time.deltaTime);
		}
		
		GroundUnitBuilding gub = other.gameObject.GetComponent<GroundUnitBuilding>();
		if(gub != null)
		{
			gub.Hit(Info.Damage * Time.deltaTime);
		}
	}
	
	private void OnTriggerStay(Collider other)
	{
		UnitBase unit = other.gameObject.GetComponent<UnitBase>();
		if(unit != null && !unit.IsDead)
		{
			// Damage is scaled by Time.deltaTime on each contact callback. Dead units are skipped,
			// while buildings are hit without that check.
			unit.Hit(Info.Damage * Time.deltaTime);
		}
		
		GroundUnitBuilding gub = other.gameObject.GetComponent<GroundUnitBuilding>();
		if(gub != null)
		{
			gub.Hit(Info.Damage * Time.deltaTime);
		}
	}
}
