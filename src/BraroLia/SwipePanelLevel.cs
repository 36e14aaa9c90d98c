/*
 * Drags a panel sideways after the pointer while switched on. SetActiveSwipe(true) records the
 * pointer and panel start positions. Each Update then eases the panel toward the start plus the
 * pointer's horizontal travel and clamps it between leftBorderX and half the screen width.
 */
using UnityEngine;

namespace BraroLia
{
    public class SwipePanelLevel : MonoBehaviour
    {
        public bool isOn = false;
        public float speed = 1; //скорость перемещения 
        public float leftBorderX; //левая граница по X

        Transform tr;
        Vector3 target;
        Vector3 targetStart;
        Vector3 posStart;
        float px; //промежуточная переменная


        void Awake()
        {
            tr = GetComponent<Transform>();
        }


        public void SetActiveSwipe(bool b)
        {
            isOn = b;
            if(isOn)
            {
                targetStart = Input.mousePosition;
                posStart = tr.position;
                px = tr.position.x; //инициализируем промежуточную переменную
            }
        }


        void Update()
        {
            if (isOn)
            {
                target = posStart + new Vector3((Input.mousePosition - targetStart).x, 0, 0);
                // Mathf.Lerp clamps t to 0..1. With speed 10 at 60 fps the panel covers about a
                // sixth of the remaining gap each frame, and a large enough speed or frame time
                // makes it jump straight to the target.
                px = Mathf.Lerp(px, target.x, Time.deltaTime * speed);
                tr.position = new Vector3(px, tr.position.y, tr.position.z);

                int limitX = Screen.width / 2;
                // The left border is tested first, so it wins if it lies right of half the screen
                // width. On either clamp px is reset, so easing resumes from the edge.
                if (leftBorderX > tr.position.x)
                {
                    tr.position = new Vector3(leftBorderX, tr.position.y, tr.position.z);
                    px = leftBorderX; //сбрасываем промежуточную переменную
                }
                //ограничение по X вправо
                else if (tr.position.x > limitX)
                {
                    tr.position = new Vector3(limitX, tr.position.y, tr.position.z);
                    px = limitX; //сбрасываем промежуточную переменную
                }
            }

        }
    }
}
