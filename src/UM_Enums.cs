/*
 * Ad engine choices per mobile platform, connection states, and top or bottom ad placement.
 */
using UnityEngine;

public enum UM_IOSAdEngineOprions {
	iAdAppNetwork,
	GoogleMobileAd
}

public enum UM_WP8AdEngineOprions {
	GoogleMobileAd
}

public enum UM_ConnectionState {
	UNDEFINED,
	CONNECTING,
	CONNECTED,
	DISCONNECTED
}

public enum iAdGravity {
	TOP,
	BOTTOM
}
