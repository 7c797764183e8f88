/*
 * Callback type that takes no arguments and returns a list of FlurryEventParameter.
 */
using System.Collections.Generic;

	public delegate List<FlurryEventParameter> delegate_GetDeviceInfo();
