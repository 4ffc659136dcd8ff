/*
 * Extends ScrollRect so a short drag also counts as a click. It records where a drag began, and if
 * the drag ends closer than Index.maxDistance, it routes the press to a ScrollRectButton reward or
 * to a ZukanItemIcon detail view.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine;

public class ScrollRectExEvent : UnityEvent<UnityEngine.EventSystems.PointerEventData> {}

public class ScrollRectEx : ScrollRect
    {
        private Vector2 startPos;

        void Start()
        {
            base.Start();
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            startPos = eventData.position;
            base.OnBeginDrag(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            // The base drag handling runs first, so scrolling still happens; the click test only
            // compares the pointer's start and end screen positions.
            float distance = Vector2.Distance(startPos, eventData.position);
            if (distance < Index.maxDistance)
            {
                OnClicked(eventData);
            }
        }

        //　クリック時に呼びたいメソッド
        public void OnClicked(PointerEventData eventData) {
            // The button is searched on the object hit when the press began, and the zukan icon on
            // that object's parent; a button match returns before the icon is checked.
            var button = eventData.pointerPressRaycast.gameObject.GetComponent<ScrollRectButton>();
            if(button != null){
                GameControl.jissekiControl.GetReward(button.index);
                return;
            }  

            var zukanItem = eventData.pointerPressRaycast.gameObject.transform.parent.gameObject.GetComponent<ZukanItemIcon>();
            if(zukanItem != null){
                zukanItem.DetailButton();
                return;
            }
        } 
    }
