/*
 * A distinct set type for subscribers, which DataServiceClient keeps as its shared subscriber set.
 * It can start empty or be pre-filled.
 */
using System.Collections.Generic;

namespace Pelrobex.InternalServices.DataService.Client;

public class DataServiceSubscribers : HashSet<IDataServiceSubscriber>
{
    public DataServiceSubscribers()
    {
    }

    public DataServiceSubscribers(IEnumerable<IDataServiceSubscriber> subscribers) : base(subscribers)
    {
    }
}
