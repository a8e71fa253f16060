/*
 * Switches the game between walking and using the computer. LoadComputer shows the computer UI,
 * disables player and inventory control, enables ComputerController, hides the console, pauses the
 * first-person controller, frees the cursor and starts the welcome screen. CloseComputer undoes
 * these steps, and Update calls it when Escape is pressed.
 */
using UnityEngine;

namespace Game
{
    public class ComputerManager : MonoBehaviour
    {
        public static ComputerManager Instance;

        public bool IsComputerOn;
        public bool SkeepLoadingScreen;

        [SerializeField]
        private GameObject computerUIContent;
        [SerializeField]
        private ComputerController computerController;
        [SerializeField]
        private PlayerController playerController;
        [SerializeField]
        private InventoryController inventoryController;

        private void Awake()
        {
            Instance = this;
            computerUIContent.SetActive(false);
        }

        public void LoadComputer()
        {
            IsComputerOn = true;

            computerUIContent.SetActive(true);
            playerController.enabled = false;
            inventoryController.enabled = false;
            computerController.enabled = true;

            //Quantum Console
            GameManager.Instance.QuantumConsole.gameObject.SetActive(false);

            GameManager.Instance.FP.ControllerPause();

            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;

            computerController.LoadWelcomeScreen();
        }

        public void CloseComputer()
        {
            IsComputerOn = false;

            computerUIContent.SetActive(false);
            playerController.enabled = true;
            inventoryController.enabled = true;
            computerController.enabled = false;

            //Quantum Console
            if (GameManager.Instance.IsConsoleActive)
                GameManager.Instance.QuantumConsole.gameObject.SetActive(true);

            GameManager.Instance.FP.controllerPauseState = false;

            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

        private void Update()
        {
            // Escape is checked only while the computer is on, so it has no effect during normal
            // play. Both Escape and the power-off button end in CloseComputer.
            if (!IsComputerOn) return;

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseComputer();
            }
        }
    }
}
