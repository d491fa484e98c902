/*
 * Starts a download on a DownloadableObject when clicked and shows its progress. A click hides the
 * result icons, shows a loading icon and starts the download with OnDownloaded as the callback.
 * The callback shows the success or error icon and text and records the time. Update spins the
 * loader at 180 degrees per second and, three seconds after a result, calls Start to return to the
 * idle, empty look.
 */
using SwiftGoogleSheetParser;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GalaxyMerge.View.UI
{
    public class DownloadButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Transform _loadingImg;
        [SerializeField] private Transform _successImg;
        [SerializeField] private Transform _errorImg;
        [SerializeField] private DownloadableObject _downloadable;
        [SerializeField] private TextMeshProUGUI _infoText;

        private float _loadedTime;
        private bool _loaded;

        private void Start()
        {
            _successImg.gameObject.SetActive(false);
            _errorImg.gameObject.SetActive(false);
            _loadingImg.gameObject.SetActive(false);
            _infoText.text = "";
            _loaded = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _successImg.gameObject.SetActive(false);
            _errorImg.gameObject.SetActive(false);
            _loadingImg.gameObject.SetActive(true);
            // Cleared so a pending reset from an earlier result can't fire while this download
            // runs.
            _loaded = false;

            _downloadable.StartDownloading(OnDownloaded);
            _infoText.text = "downloading...";
        }

        private void OnDownloaded(bool success)
        {
            _successImg.gameObject.SetActive(success);
            _errorImg.gameObject.SetActive(!success);
            _loadingImg.gameObject.SetActive(false);
            _loadedTime = Time.time;
            _loaded = true;
            _infoText.text = success ? "success!" : "error..";
        }

        private void Update()
        {
            if (_loadingImg.gameObject.activeSelf)
            {
                _loadingImg.Rotate(Vector3.forward * Time.deltaTime * 180f);
            }

            if (_loaded && Time.time - _loadedTime >= 3f)
            {
                // Start sets _loaded to false, so this reset runs once per result.
                Start();
            }
        }
    }
}
