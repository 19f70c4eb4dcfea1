/*
 * Indexes attendance spec rows by Day, so one day's row can be fetched directly or all rows read
 * at once.
 */
using Inn.Network.API.Definitions.Spec;
using System.Collections.Generic;
using System.Linq;

namespace Inn.Base.Common.Spec
{
    public class AttendSpecManager
    {
        public AttendSpecManager(ISpecLoader<AttendSpec> specLoader)
        {
            this.specLoader = specLoader;
            List<AttendSpec> list = specLoader.GetAllSpecList();
            foreach (var spec in list)
            {
                // A repeated Day makes Add throw and stops construction.
                this.MonthlyDayMap.Add(spec.Day, spec);
            }
        }

        public AttendSpec Get(int day)
        {
            // A day with no row throws KeyNotFoundException.
            return this.MonthlyDayMap[day];
        }

        public AttendSpec[] GetAll()
        {
            return this.MonthlyDayMap.Values.ToArray();
        }

        private ISpecLoader<AttendSpec> specLoader;
        /// <summary>
        /// This initializer runs before the constructor body, so the map exists when it is filled.
        /// </summary>
        private Dictionary<int, AttendSpec> MonthlyDayMap = new Dictionary<int, AttendSpec>();        
    }
}
