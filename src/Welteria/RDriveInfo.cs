/*
 * Labels a drive button with driveName and makes a click call browser.SetDirectory with that name.
 * Both properties look their component up again on every access. Each Assign call adds one more
 * click listener.
 */
namespace Welteria
{
    using UnityEngine;
    using UnityEngine.UI;

    public class RDriveInfo : MonoBehaviour
    {
        private Text TextComponent { get { return GetComponentInChildren<Text>(); } }

        private Button ButtonComponent { get { return GetComponent<Button>(); } }

        public void Assign(string driveName, RFileBrowser browser)
        {
            ButtonComponent.onClick.AddListener(() => browser.SetDirectory(driveName));
            TextComponent.text = driveName;
        }
    }
}
