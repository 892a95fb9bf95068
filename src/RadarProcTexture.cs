/*
 * Draws a top-down radar into one shared texture at most once per frame. Each pass clears the
 * pixel alphas, projects live enemies and allies near the main camera into a frame that follows
 * the camera's yaw, stamps them as small squares and uploads the result. Instance is the entry
 * point and returns the cached texture when it was already built this frame. Changing TexSize
 * rebuilds the texture and buffer, and changing Scale redraws. All state is static.
 */
using UnityEngine;

public class RadarProcTexture {
    /// <summary>
    /// Pixel buffer in row-major order, indexed as row * texSize + column; clearing resets only the
    /// alpha, so old RGB values remain.
    /// </summary>
    private static Color32[] colorContent;
    
    private static Vector2 texCenter;
    /// <summary>
    /// Together with lastTexture, this makes the once-per-frame cache that Instance and
    /// UpdateTexture check.
    /// </summary>
    private static float lastCheckTime = 0f;
    private static Texture2D lastTexture = null;
    
    private static int texSize = 128, texSizeSqr = 128 * 128;
    /// <summary>
    /// World units covered by one pixel.
    /// </summary>
    private static int pixelScale = 8, pixelScaleSqr = 8 * 8;

    private static Color32 enemyColor = new Color32(0xf3, 0x2d, 0x2e, 0xff);
    private static Color32 allyColor = new Color32(0x8e, 0x91, 0x58, 0xff);
    
    private static Matrix4x4 w2cam = Matrix4x4.identity;

    public static Texture2D Instance {
        get {
            if (lastCheckTime == Time.time && lastTexture != null) {
                return lastTexture;
            }
            UpdateTexture();
            return lastTexture;
        }
    }

    public static int TexSize {
        get { return texSize; }
        set {
            if (texSize != value) {
                texSize = value;
                CreateTexture();
            }
        }
    }

    public static int Scale {
        get { return pixelScale; }
        set {
            if (pixelScale != value) {
                pixelScale = value;
                pixelScaleSqr = pixelScale * pixelScale;
                UpdateTexture();
            }
        }
    }

    public static void UpdateTexture() {
        if (lastCheckTime == Time.time && lastTexture != null) {
            return;
        }
        if (lastTexture == null) {
            CreateTexture();
        }
        // The cleared buffer is only uploaded by ApplyContent at the end of the pass.
        ClearTexture(false);

        Transform camTransform = GameViewCamera.MainCameraTransform;
        if (camTransform == null) {
            // Returning here leaves lastCheckTime unchanged, so the next read of Instance tries
            // again.
            return;
        }
        // Uses only the camera's position and yaw, so camera pitch and roll don't tilt the radar;
        // the inverse maps world points into this frame.
        Quaternion rot = Quaternion.Euler(0, camTransform.rotation.eulerAngles.y - 180, 180);
		w2cam = Matrix4x4.TRS(camTransform.position, rot, Vector3.one).inverse;

        if (MissionManager.CurrentWave != null) {
            foreach (UnitBase enemy in MissionManager.CurrentWave.AliveUnitsNow) {
                // The limit is half the texture width in world units, squared; with the defaults,
                // 128 * 128 * 64 * 0.25 = 262144, which is 512 squared.
                if (enemy.gameObject.activeSelf && enemy.sqrDistanceToCamera < texSizeSqr * pixelScaleSqr * 0.25f) {
                    if (enemy is GroundUnitBase) {
                        SetEnemy(enemy.Transform.position);
                    } else {
                        // Any enemy that isn't a GroundUnitBase gets the larger outlined marker.
                        SetHeli(enemy.Transform.position);
                    }
                }
            }
        }
        foreach (ObjectiveForEnemy ally in MissionManager.AliveAllies) {
            // Allies use the same range limit, but the distance is computed through GameViewCamera
            // instead of a cached field.
            if (ally.gameObject.activeSelf && GameViewCamera.SqrDistanceToMe(ally.Transform.position) < texSizeSqr * pixelScaleSqr * 0.25f) {
                SetAlly(ally.Transform.position);
            }
        }

        ApplyContent();
        lastCheckTime = Time.time;
    }

    private static void CreateTexture() {
        texCenter = new Vector2(TexSize, TexSize) * 0.5f;
        // Keeps the squared size in step with the size.
        texSizeSqr = texSize * texSize;

        lastTexture = new Texture2D(TexSize, TexSize, TextureFormat.RGBA32, false, true);
        colorContent = new Color32[TexSize * TexSize];      
        
        ClearTexture(true);
    }

    private static void ClearTexture(bool apply = false) {
        for (int i = 0; i < colorContent.Length; i++) {
            colorContent[i].a = 0;
        }
        lastTexture.SetPixels32(colorContent);
        if (apply) {
            lastTexture.Apply();
        }
    }
    
    private static void ApplyContent() {
        lastTexture.SetPixels32(colorContent);
        lastTexture.Apply();
    }

    private static Vector2 FromWorldToTex(Vector3 wsPos) {
        // Every point gets the same height, so only horizontal position decides where a unit
        // lands.
        wsPos.y = w2cam.m32;
        wsPos = w2cam.MultiplyPoint3x4(wsPos);
        // Converts to pixels and negates x. For example, a point at (-80, 160) in the camera frame
        // becomes (10, 20) at scale 8, and after centring it becomes pixel (54, 44).
        Vector2 texPos = new Vector2(-wsPos.x, wsPos.z) / Scale;
        // Out-of-range points return zero, which callers treat as "don't draw"; a point that maps
        // exactly to pixel (0, 0) is skipped as well.
        if (texPos.sqrMagnitude > texSizeSqr || Mathf.Abs(texPos.x) > texCenter.x || Mathf.Abs(texPos.y) > texCenter.y) {
            return Vector2.zero;
        }
        texPos = texCenter - texPos;
        return texPos;
    }

    private static void SetPixel(Vector2 texPos, Color32 color, int size = 1, bool border = false) {
        // Size 2 without a border gives start -1 and end 1, a 3x3 square; size 4 with a border
        // gives -3 to 3, a 7x7 square whose outer ring is black around a 5x5 fill.
        int start = -(size / 2 + (border ? 1 : 0));
        int end = size / 2 + (border ? 1 : 0);
        for (int y = start; y <= end; y++) {
            for (int x = start; x <= end; x++) {
                int zCoord = (int)(texPos.y + y);
                if (zCoord < 0 || zCoord >= texSize) {
                    // The row index doesn't change across x, so a row outside the texture is
                    // abandoned whole.
                    break;
                }
                int xCoord = (int)(texPos.x + x);
                if (xCoord < 0 || xCoord >= texSize) {
                    continue;
                }
                if (border) {
                    if (y == start || y == end || x == start || x == end) {
                        colorContent[zCoord * texSize + xCoord] = new Color32(0, 0, 0, 0xff);
                        continue;
                    }
                }
                colorContent[zCoord * texSize + xCoord] = color;
            }
        }
    }

    private static void SetEnemy(Vector3 enemyPos) {
        Vector2 texPos = FromWorldToTex(enemyPos);
        if (texPos == Vector2.zero) {
            return;
        }
        SetPixel(texPos, enemyColor, 2, false);
    }

    private static void SetHeli(Vector3 enemyPos) {
        Vector2 texPos = FromWorldToTex(enemyPos);
        if (texPos == Vector2.zero) {
            return;
        }
        SetPixel(texPos, enemyColor, 4, true);
    }

    private static void SetAlly(Vector3 allyPos) {
        Vector2 texPos = FromWorldToTex(allyPos);
        if (texPos == Vector2.zero) {
            return;
        }
        SetPixel(texPos, allyColor, 2, false);
    }
}
