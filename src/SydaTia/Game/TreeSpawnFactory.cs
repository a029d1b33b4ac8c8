using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Every tree is given a time-based growth way; remainTime is taken but not passed on.
    /// </summary>
    public class TreeSpawnFactory : ITreeFactory
    {
        public ITreeController CreateTree(TreeType treeType, TreeItem treeItem, IGroundView ground, int remainTime = 0)
        {
            IGrowWay grow = CreateGrowWay();
            ITreeController tree = new TreeController(treeType, grow, treeItem, ground);
            return tree;
        }

        public IGrowWay CreateGrowWay()
        {
            return new TimeGrowWay();
        }
    }
}
