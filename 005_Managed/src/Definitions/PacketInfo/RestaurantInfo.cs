/*
 * Restaurant production payloads: a running job's id, spec index, workers and start and finish
 * times. Requests start a job with workers and a spec index, or complete or boost one by instance
 * id. The product reply carries workers, the resulting item and gems used.
 */
using System.Collections.Generic;
using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class RestaurantProductionInfo
    {
        public long       InstanceID;
        public int        WorkSpecIndex;
        public List<long> WorkersID;
        public UTCDateTime StartTime;
        public UTCDateTime FinishTime;
    }

    /// <summary> 
    /// 일반 제작와 고급 제작 - 포션 [서약]
    /// </summary> 
    public class StartRestaurantProductionRequestInfo
    {
        public List<long> WorkersID;
        public int RestaurantSpecIndex;
    }

    public class CompleteRestaurantProductionRequestInfo
    {
        public long WorkInstanceID;
    }

    public class BoostRestaurantProductionRequestInfo
    {
        public long WorkInstanceID;
    }

    public class RestaurantProductInfo
    {
        public List<long> WorkersID;
        public ItemInfo ResultProduct;
        public int UseGem;
    }
}
