/*
 * Pooled bullet visual for ground-unit weapons. Init resets a bullet and a muzzle smoke sprite for
 * each reuse, and Update moves the bullet straight ahead while fading its vertex colours. It does
 * no hit detection of its own, since UpdatePhysics only logs a warning.
 */
using UnityEngine;

public class GroundUnitWeaponProjectile : ProjectileBase
{
    public float effSmokeDuration;
    public float effShotDuration;
    public Transform bulletTrans;
    public Transform smokeTrans;
    public Color InitialEffColor;
    public Color TargetEffColor;

    private Mesh bulletMesh;
    private float elapsedTime;
    private Renderer smokeRenderer;

    public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage) {
        // The smoke is first pulled back under this projectile at its origin while base.Init runs,
        // and it is moved to the owner's effect point at the end.
        smokeTrans.parent = Transform;
        smokeTrans.localPosition = Vector3.zero;
        ProjectileType = ProjectileType.Bullet;
        base.Init(owner, from, direction, speed, damage);
        // Mesh and renderer are looked up once and kept across reuses of the pooled object.
        if (bulletMesh == null) {
            bulletMesh = bulletTrans.GetComponent<MeshFilter>().mesh;
        }
        if (smokeRenderer == null) {
            smokeRenderer = smokeTrans.renderer;
        }
        smokeRenderer.enabled = true;
        UnityBehaviour.Active(smokeTrans, false, effSmokeDuration);
        smokeTrans.LookAt(GameViewCamera.MainCameraTransform);
        // Facing the camera and then turning by a random 0 to 360 around its own forward axis
        // makes each muzzle puff look different.
        smokeTrans.RotateAround(smokeTrans.forward, Random.Range(0, 360));
        UnityBehaviour.Active(Transform, true);
        UnityBehaviour.Active(Transform, false, effSmokeDuration);
        bulletTrans.position = from;
        bulletTrans.forward = Direction;
        elapsedTime = 0;
        if (owner != null && owner is GroundUnitWeapon) {
            // The flag passed to GetEffPointTransform is false only at low model quality.
            smokeTrans.parent = (owner as GroundUnitWeapon).GetEffPointTransform(!(LodSettings.CurrentModelQuality == ModelQuality.Low));
            smokeTrans.localPosition = Vector3.zero;
        }
    }
    
    protected override void Update() {
        elapsedTime += Time.deltaTime;
        bulletTrans.position += bulletTrans.forward * Time.deltaTime * speed;
        UpdateMeshColors();
        if (elapsedTime > effShotDuration) {
            smokeRenderer.enabled = false;
        }
    }

    protected override void UpdatePhysics(float fwdStepMngt, bool DisableWhenHit = true, float DisableTime = 0)
    {
        Debug.LogWarning("Warning: UpdatePhysics called in GroundUnitProjectile. Fix it");
    }

    /// <summary>
    /// Colour depends only on elapsed time. With effSmokeDuration 0.2, at 0.1 seconds every vertex
    /// is halfway between InitialEffColor and TargetEffColor; Color.Lerp clamps, so from 0.2 on it
    /// stays at the target colour. A mesh with no colours gets a fresh array with one entry per
    /// vertex.
    /// </summary>
    private void UpdateMeshColors() {
        Color32[] colors = bulletMesh.colors32;
        if (colors.Length == 0) {
            colors = new Color32[bulletMesh.vertexCount];
        }
        for (int i = 0; i < colors.Length; i++) {
            colors[i] = (Color32)Color.Lerp(InitialEffColor, TargetEffColor,  (elapsedTime / effSmokeDuration));
        }
        bulletMesh.colors32 = colors;
    }
}
