// Stand-in for the airflow module's airway properties (another program): the airflow it would compute, set per airway.
using ERP.MineSoftShell.Common;

namespace ERP.AirflowProperties
{
    public static class RibProperties
    {
        public const string TgdQField = "Airflow.TgdQ";

        /// <summary>
        /// Airflow through the airway, positive from FromNode to ToNode; 0 when none was set.
        /// </summary>
        public static double TgdQ(IRib rib)
        {
            return rib[TgdQField] is double airflow ? airflow : 0;
        }

        public static void SetTgdQ(IRib rib, double airflow)
        {
            rib[TgdQField] = airflow;
        }
    }
}
