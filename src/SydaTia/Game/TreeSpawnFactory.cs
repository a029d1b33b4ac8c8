/*
 * Builds tree controllers, giving each new tree its own fresh TimeGrowWay instance.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class TreeSpawnFactory : ITreeFactory
    {
        public ITreeController CreateTree(TreeType treeType, TreeItem treeItem, IGroundView ground, int remainTime = 0)
        {
            return new TreeController(treeType, CreateGrowWay(), treeItem, ground);
        }

        public IGrowWay CreateGrowWay()
        {
            return new TimeGrowWay();
        }
    }
}
