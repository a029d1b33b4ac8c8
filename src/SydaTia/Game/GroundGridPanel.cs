/*
 * Exposes a public list of ground items that is serialized on a scene object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class GroundGridPanel : MonoBehaviour
    {
        public List<GroundItem> groundGridList;
    }
}
