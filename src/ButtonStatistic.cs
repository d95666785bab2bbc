/*
 * Forwards UI button presses to the ObserversStatistics singleton, cached in Start, to show the
 * quick statistics or hide them.
 */
using UnityEngine;

public class ButtonStatistic : MonoBehaviour {

	// REFERENCIA
	ObserversStatistics observersStatistics;

    void Start() {
        observersStatistics = ObserversStatistics.instance;
    }

    public void ShowStatistic() {
        observersStatistics.MostrarEstadisticasRapidas();
    }

    public void HideStatistic() {
        observersStatistics.OcultarEstadisticas();
    }
}
