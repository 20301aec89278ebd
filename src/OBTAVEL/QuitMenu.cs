/*
 * A quit confirmation menu. Escape and the Cancel button both call ShowMenu, and OK quits the
 * application. Start hides the dim background, turns off raycasts on the panel, makes the overlay
 * colour transparent and moves the panel up by MenuShift. OnMenuMoved clears isMoving and switches
 * the background off if the menu is not shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    public partial class QuitMenu : MonoBehaviour
    {
        /// <summary>
        /// Local offset, 1000 units up, where the panel sits while hidden.
        /// </summary>
        private Vector2 MenuShift = new Vector2(0f, 1000f);

        private bool isMoving = false;
        private bool menuShown = false;

        // alpha значение у фонового экрана во время появления меню
        private const float TargetAlpha = 0.8f;

        // скорость анимационного ролика
        private const float AnimationDuration = 0.25f;

        public GraphicRaycaster PanelRaycaster;
        public GameObject BackObject;                   // фон полупрозрачный меню выхода
        public RectTransform QuitMenuPanel;             // панель меню выхода

        // затемнение на подосновке
        public Image BackPanel;

        DG.Tweening.Sequence seq;
        public void ProcessKey(KeyCode key)
        {
            if (key == KeyCode.Escape)
            {
                ShowMenu();
            }
        }

        void Awake()
        {
        }

        void Start()
        {
            // фон выключаем
            BackObject.SetActive(false);
            PanelRaycaster.enabled = false;
            // панельку выключаем
            BackPanel.color = new Color(0f, 0f, 0f, 0f);
            QuitMenuPanel.localPosition = MenuShift;

            isMoving = menuShown = false;
        }

        void OnEnable()
        {
            // Registers Escape with ProcessKey as its handler; OnDisable removes ProcessKey from
            // OnKeyPressed.
            KeyListener.AddKey(KeyCode.Escape, ProcessKey);
        }

        void OnDisable()
        {
            KeyListener.OnKeyPressed -= ProcessKey;
        }

        /// <summary>
        /// Application.Quit does nothing in the Unity editor.
        /// </summary>
        public void OkPressed()
        {
            Application.Quit();
        }

        public void CancelPressed()
        {
            ShowMenu();
        }

        void OnMenuMoved()
        {
            isMoving = false;

            // The background stays on only while the menu is shown.
            if (!menuShown)
            {
                BackObject.SetActive(false);
            }
        }
    }
}
