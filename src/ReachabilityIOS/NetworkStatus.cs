namespace ReachabilityIOS { 
	/// <summary>
	/// Network status enum.
	/// </summary>
    public enum NetworkStatus
    {
        /// <summary>
        /// Explicit zero, so an unset NetworkStatus means not reachable.
        /// </summary>
        NotReachable = 0,
        ReachableViaCarrierDataNetwork,
        ReachableViaWiFiNetwork
    }


} 
