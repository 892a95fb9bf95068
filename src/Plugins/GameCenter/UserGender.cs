/*
 * Player genders; the enum defines one value, Male.
 */
namespace Plugins.GameCenter
{
    public enum UserGender
    {
        Male
    }
}
