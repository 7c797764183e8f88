/*
 * Callback type that takes an event name and a list of FlurryEventParameter and returns nothing.
 */
using System.Collections.Generic;
public delegate void delegate_FlurryEvent(string Event_Name,List<FlurryEventParameter> articleParams);
