/*
 * A button that opens the URL field with Application.OpenURL when clicked.
 */
using UnityEngine;

namespace OBTAVEL
{
    public class OpenURL : ButtonClickHandler
    {
        public string URL = "http://www.studio-site.example/";

        void Action()
        {
            Application.OpenURL(URL);
        }

        protected override void OnButtonClick()
        {
            Action();
        }
    }
}
