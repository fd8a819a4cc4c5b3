/*
 * Holds one counter key: an integer Id, a CounterId string, the Key text and an integer NextValue.
 * The class has no logic.
 */
namespace Pelrobex.Data.Model.Counters
{
    public class CounterKeyDto
    {
        public int Id
        {
            get;
            set;
        }
        
        public string CounterId
        {
            get;
            set;
        }
        
        public string Key
        {
            get;
            set;
        }

        public int NextValue
        {
            get;
            set;
        }

    }
}
