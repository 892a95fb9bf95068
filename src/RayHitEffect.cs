using UnityEngine;

public class RayHitEffect : HitEffectBase {
    public Transform hitPlaneTransform;
    public float coolDownTime = 1;
    public Color effColor = Color.white;

    Mesh planeMesh;
    float effTime;

    /// <summary>
    /// Shows a plane that faces the camera and is pushed slightly off the surface, tints all its
    /// vertex colours, and fades their alpha from 1 to 0 over coolDownTime while Update runs. Init
    /// resets the fade timer and passes the transform and cooldown to UnityBehaviour.Active.
    /// </summary>
    public override void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal) {
        base.Init(parent, layerHit, position, normal);
        if (hitPlaneTransform != null)  {
            hitPlaneTransform.LookAt(GameViewCamera.MainCameraTransform);
            // Moves the plane 0.1 along the hit normal in parent space so it sits off the hit
            // surface.
            hitPlaneTransform.localPosition = normal * 0.1f;

            if (planeMesh == null) {
                MeshFilter filter = hitPlaneTransform.gameObject.GetComponent<MeshFilter>();
                if (filter != null) {
                    // Reading filter.mesh gives this object its own mesh instance, so recolouring
                    // doesn't change other objects that share the mesh.
                    planeMesh = filter.mesh;
                    SetColor(effColor);                   
                } else {
                    Debug.Log("Error: no meshfilter assigned");
                }
            } else {
                SetColor(effColor);
            }
        }
        effTime = 0;
        UnityBehaviour.Active(Transform, false, coolDownTime, true);
    }

    public void Update() {
        if (planeMesh != null) {
            // For example, with coolDownTime 1 and effTime 0.25, alpha is 0.75.
            effColor.a = 1 - effTime / coolDownTime;
            SetColor(effColor);
        }
        effTime += Time.deltaTime;
    }

    private void SetColor(Color effColor) {
        Color32[] colors = planeMesh.colors32;
        // A mesh without vertex colours returns an empty array, so a new array sized to the vertex
        // count is filled instead.
        if (planeMesh.colors.Length == 0) {
            colors = new Color32[planeMesh.vertexCount];
        }
        for (int i = 0; i < colors.Length; i++) {
            colors[i] = effColor;
        }
        planeMesh.colors32 = colors;
    }
}
