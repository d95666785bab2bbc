/*
 * Refills the Comida resource each LateUpdate from the time elapsed since dateComidaPlus, capped
 * at the maximum, then saves user data and refreshes the hero view.
 */
using UnityEngine;

public class DataDeamon : MonoBehaviour
{
    /// <summary>
    /// Cast to int where used, so 25.001 acts as 25.
    /// </summary>
    public static float maxComida = 25.001f;

    public int seconds;
    public float carneColDownSeconds = 10.001f; //10 minutos

    void LateUpdate()
    {
        CalculatePlus();
    }

    void CalculatePlus()
    {
        int current_carne = DataStore1.dataUser.recursos.Comida;
        int seconds_per_carne = (int)carneColDownSeconds;
        int max_carne = (int)maxComida;

        if (current_carne < max_carne)
        {
            System.DateTime data_datetime = DataStore1.dataUser.recursos.dateComidaPlus;
            System.TimeSpan result_time_span = System.DateTime.Now - data_datetime;

            seconds = (int)result_time_span.TotalSeconds;

            int res_minute = (int)result_time_span.TotalMinutes;

            // Elapsed time is counted in whole minutes and compared with the truncated interval.
            // Example: interval 10, max 25, current 20 and 34 minutes elapsed give 3 units, and
            // Min(3, 5) = 3 are added.
            if (res_minute >= seconds_per_carne)
            {
                int cal_times_carne_plus = (int)((float)res_minute / (float)seconds_per_carne);

                int predict_total = max_carne - current_carne;
                int result_mult = Mathf.Min(cal_times_carne_plus, predict_total);

                uint plus_carne = (uint)result_mult;
                DataStore1.dataUser.recursos.PlusComida(plus_carne);
                DataStore1.SaveDataUser();

                //Update UI
                HeroLocalView.UpdateState();
            }
        }
    }
}
