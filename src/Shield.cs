/*
 * Models a shield that absorbs damage. Hit drains the stored amount and hands damage through only
 * once the shield is empty. Update counts the time since the last absorbed hit and, after
 * RechargeTimeout, refills at a rate that grows the longer no damage arrives. Serialize and
 * Deserialize round-trip capacity, speed, timeout and level as attributes of one XML element. The
 * current charge is not stored, so a loaded shield starts full. CampaignShield gives fixed stats.
 */
using System.Text;
using System.Xml;
using UnityEngine;

public class Shield
{
    #region constants

    public static string TagProfileShield = "shield";
    public static string ShieldMaxHPatt = "smh";
    public static string ShieldRechSpeedAtt = "srs";
    public static string ShieldRechTimeotAtt = "srt";
    public static string ShieldLevelAtt = "shl";

    #endregion  

    public Shield(float maxDamage, float rechargeTimeout, float rechargeSpeed, int level)
    {
        // A new shield starts fully charged.
        maxDamageObsorbation = currentDamageState = maxDamage;
        RechargeTimeout = rechargeTimeout;
        RechargeSpeed = rechargeSpeed;
        this.level = level;
    }
    private float timeWithoutDamage;
    private int level;

    private float maxDamageObsorbation = 1;
    private float currentDamageState = 1;

    public float CurrentState
    {
        get
        {
            // Fraction of capacity left. A capacity of zero gives a non-finite result.
            return currentDamageState/maxDamageObsorbation;
        }
    }

    public float RechargeTimeout
    {
        get;
        private set;
    }
    
    public float RechargeSpeed
    {
        get;
        private set;
    }

    public float HP
    {
        get
        {
            return  currentDamageState;
        }
    }

    public int UpgradeLevel
    {
        get
        {
            return level;
        }
    }

    /// <summary>
    /// With 100 stored, a hit of 60 leaves 40 and returns 0. A hit of 150 drives the value to -50,
    /// clamps it to 0 and returns the full 150, not the 50 that got through. On an empty shield the
    /// state is left alone and the whole damage is returned.
    /// </summary>
    public float Hit(float damage)
    {
        if (currentDamageState > 0)
        {
            currentDamageState -= damage;
            // The timer resets only when the shield actually absorbed something, so an empty
            // shield keeps counting toward recharge while it is hit.
            timeWithoutDamage = 0;
        }

        if (currentDamageState <= 0)
        {
            currentDamageState = 0;
            return damage;
        }

        return 0;
    }

    public void Recharge()
    {
        currentDamageState = maxDamageObsorbation;
    }

    /// <summary>
    /// Adds only while below capacity and does not clamp, so one call can push HP above capacity
    /// and CurrentState above 1.
    /// </summary>
    public void Charge(float amount)
    {
        if (currentDamageState < maxDamageObsorbation)
        {
            currentDamageState += amount;
        }
    }

    public void Update(float deltaTime)
    {

        timeWithoutDamage += deltaTime;
        if (timeWithoutDamage > RechargeTimeout)
        {
            // With speed 50 and timeout 10, after 12 s without damage the rate is 50 + 2*2 = 54
            // per second, scaled by deltaTime.
            Charge((RechargeSpeed + (timeWithoutDamage - RechargeTimeout) * 2) * deltaTime);
        }
    }

    #region   Shield Serialization

    public string  Serialize()
    {
        StringBuilder sb = new StringBuilder();

        // Floats are formatted with the current culture, and Deserialize parses them the same way,
        // so both sides must use the same decimal separator.
        sb.AppendFormat("<{0} {1}=\"{2}\" {3}=\"{4}\" {5}=\"{6}\"  {7}=\"{8}\" />", TagProfileShield,
                        ShieldMaxHPatt,
                        maxDamageObsorbation,
                        ShieldRechSpeedAtt,
                        RechargeSpeed,
                        ShieldRechTimeotAtt,
                        RechargeTimeout,
                        ShieldLevelAtt,
                        this.level);

        return sb.ToString();
    }

    public static Shield Deserialize(XmlElement shieldsNode)
    {
        // Takes the parent element and reads its first child, which must be an element for the
        // cast to succeed.
        XmlElement shieldNode = (XmlElement)shieldsNode.FirstChild;

        if (shieldNode != null)
        {
            float maxHp, rechargeSpeed, rechargeTimeout;

            // A missing or malformed attribute logs an error and returns null, so no partly loaded
            // shield is built.
            if (!float.TryParse(shieldNode.GetAttribute(ShieldMaxHPatt), out maxHp))
            {
                Debug.LogError("Error: can't parse ShieldmaxHp att");
                return null;
            }

            if (!float.TryParse(shieldNode.GetAttribute(ShieldRechSpeedAtt), out rechargeSpeed))
            {
                Debug.LogError("Error: can't parse ShieldRechSpeedAtt att");
                return null;
            }

            if (!float.TryParse(shieldNode.GetAttribute(ShieldRechTimeotAtt), out rechargeTimeout))
            {
                Debug.LogError("Error: can't parse ShieldRechTimeotAtt att");
                return null;
            }

            int lvl = 0;
            if (!int.TryParse(shieldNode.GetAttribute(ShieldLevelAtt), out lvl))
            {
                Debug.LogError("Error: can't parse ShieldLevelAtt att");
                return null;
            }

            // The constructor takes timeout before speed, which is the reverse of how the
            // attributes are written.
            return new Shield(maxHp, rechargeTimeout, rechargeSpeed, lvl);
        }

        return null;
    }

    #endregion

    #region   Static methods

    public static Shield CampaignShield()
{
        // Fixed campaign stats: capacity 500, timeout 10 s, speed 100, level 0.
        return new Shield(500, 10, 100, 0);
    }

    #endregion
}
