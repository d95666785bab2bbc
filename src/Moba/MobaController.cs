using UnityEngine;
using UnityEngine.Networking;


namespace Moba {
    public class MobaController : MonoBehaviour
    {
        #region INSTANCE

        public static MobaController instance;

        void Awake()
        {
            // The last instance to wake replaces the static reference; IATower reads it once
            // activated.
            instance = this;
        }

        #endregion
        #region MINIMAP

		/// <summary>
		/// Distancia de vsion de los observer en el minimap
		/// </summary>
        [Header("Minimap Setting")]
        [Tooltip("Distancia de vsion de los observer en el minimap")]
        public float distanceView;
        #endregion

        #region HERO TARGET
        /// <summary>
        /// Maxima distancia para el target del heroe
        /// </summary>
        [Header("Target Setting")]
        [Tooltip("Maxima distancia para el target del heroe")]
        public float maxDistanceTarget = 20f * 20;
        #endregion

		#region HERO ATTACK

		/// <summary>
		/// Maxima distancia de ataque para un heroe
		/// </summary>
		[Header("Attack Setting")]
		[Tooltip("Maxima distancia de ataque para un heroe")]
		public float heroMaxDistanceAttack = 10 * 10;

		/// <summary>
		/// Maxima distancia de ataque para un Creep
		/// </summary>
		[Tooltip("Maxima distancia de ataque para un Creep")]
		public float creepMaxDistanceAttack = 11 * 11;

		/// <summary>
		/// Maxima distancia de ataque para un Torre
		/// </summary>
		[Tooltip("Maxima distancia de ataque para un Torre")]
		public float towerMaxDistanceAttack = 15 * 15;

		/// <summary>
		/// Maxima distancia de ataque para un Cristal
		/// </summary>
		[Tooltip("Maxima distancia de ataque para un Cristal")]
		public float cristalMaxDistanceAttack = 17 * 17;
		#endregion
    }
}
