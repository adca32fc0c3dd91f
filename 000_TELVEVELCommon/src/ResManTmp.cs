namespace TELVEVEL.Common.Resources { public static class ResMan { public static string GetString(string key) { return key; } } }
