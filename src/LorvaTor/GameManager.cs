using UnityEngine;

namespace LorvaTor
{
    public static class GameManager
    {
        /// <summary>
        /// The state of the scene's GameManagerBase; Idle when there is none.
        /// </summary>
        public static eGameState GameState
        {
            get
            {
                GameManagerBase gameManager = Object.FindObjectOfType<GameManagerBase>();
                return gameManager != null ? gameManager.GameState : eGameState.Idle;
            }
        }
    }
}
