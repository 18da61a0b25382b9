// Stand-in for the phone's list of installed apps: the bundle ids in the INSTALLED_APPS setting, comma-separated.
using System;
using System.Linq;

public static class InstalledApps {
    public static bool Contains(string bundleId) {
        return (Environment.GetEnvironmentVariable("INSTALLED_APPS") ?? "").Split(',').Contains(bundleId);
    }
}
