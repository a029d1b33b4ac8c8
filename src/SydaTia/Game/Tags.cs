/*
 * Holds shared string constants for the names Land, Seed and Tree.
 */
namespace SydaTia.Game
{
    public class Tags
    {
        public const string Land = "Land";
        public const string Seed = "Seed";
        public const string Tree = "Tree";

    }
}
