/*
 * Base class for UI items the player drags. On begin drag it stops its own image from catching
 * raycasts, records its position and parent, and moves itself to the top of the root canvas so it
 * draws above other UI. While dragging, it follows the mouse in canvas-local space. End drag does
 * nothing here; subclasses decide what to do and can call ResetToOriginPos to put the item back.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class DropItemBase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] protected Image selfImg;
        [SerializeField] protected Transform myTransform;        
        protected Vector3 originPos;
        protected Transform parentTra;

        protected Camera m_MainCamera;
        void Start()
        {
            // Cached once in Start and used by OnDrag for the screen-to-viewport step. Subclasses
            // add their own setup through OnStart instead of hiding Start.
            m_MainCamera = Camera.main;
            OnStart();
        }

        protected virtual void OnStart()
        {

        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Without this, the dragged image would stay the raycast hit under the pointer and
            // hide whatever lies beneath it. Nothing here turns it back on.
            selfImg.raycastTarget = false;
            
            // The world position and parent are stored together because ResetToOriginPos restores
            // both.
            originPos = myTransform.position;
            parentTra = myTransform.parent;
            myTransform.SetParent(TMonoSingleton<UIMgr>.S.uiRoot.rootCanvas.transform);
            myTransform.SetAsLastSibling();
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            // The mouse is converted to viewport through the main camera, then to world through
            // the press camera, then to root-canvas local space. Setting z to 0 keeps the item on
            // the canvas plane.
            var v3 = m_MainCamera.ScreenToViewportPoint(Input.mousePosition);
            var wv3 = eventData.pressEventCamera.ViewportToWorldPoint(v3);
            var lv3 = TMonoSingleton<UIMgr>.S.uiRoot.rootCanvas.transform.InverseTransformPoint(wv3);
            lv3.z = 0;
            myTransform.localPosition = lv3;
        }
        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        protected virtual void ResetToOriginPos()
        {
            // The old parent is restored before the world position, so the item ends exactly where
            // it started under its original parent.
            myTransform.SetParent(parentTra);
            myTransform.position = originPos;
        }
    }
}
