using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Both methods are empty, so attaching this component has no effect.
    /// </summary>
    public class AcceptToolPanel : MonoBehaviour
    {
        private void Start()
        {
        }
        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
