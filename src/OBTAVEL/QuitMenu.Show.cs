using DG.Tweening;
using UnityEngine;

namespace OBTAVEL
{
    public partial class QuitMenu
    {
        /// <summary>
        /// Opens the menu when it is closed and closes it when it is open: the panel slides from
        /// MenuShift to its place (or back) while the backdrop fades to TargetAlpha (or to 0),
        /// in unscaled time so it works during a pause. A call while the menu is moving is
        /// ignored; OnMenuMoved ends the move.
        /// </summary>
        void ShowMenu()
        {
            if (isMoving)
            {
                return;
            }

            isMoving = true;
            menuShown = !menuShown;

            if (menuShown)
            {
                BackObject.SetActive(true);
            }
            // Only the open menu takes input, so a closing one cannot be clicked again.
            PanelRaycaster.enabled = menuShown;

            Vector3 panel_target = menuShown ? Vector3.zero : (Vector3)MenuShift;
            float back_target = menuShown ? TargetAlpha : 0f;

            seq = DOTween.Sequence();
            seq.Append(QuitMenuPanel.DOLocalMove(panel_target, AnimationDuration));
            seq.Join(BackPanel.DOFade(back_target, AnimationDuration));
            seq.SetUpdate(true).OnComplete(OnMenuMoved);
        }
    }
}
