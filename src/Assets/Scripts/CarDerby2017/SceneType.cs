/*
 * The kind of scene; CarDerby is its only value.
 */
namespace CarDerby2017
{
    public enum SceneType
    {
        CarDerby
    }
}
