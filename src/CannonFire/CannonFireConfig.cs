using System;

namespace CannonFire
{
    /// <summary>
    /// Whether cannon projectiles take the interacting player as owner. The hook is read on every
    /// call, so its answer follows the live config value.
    /// </summary>
    public static class CannonFireConfig
    {
        private static Func<bool> _useOwnerHook;

        public static bool UseOwner => _useOwnerHook != null && _useOwnerHook();

        public static void SetUseOwnerHook(Func<bool> hook)
        {
            _useOwnerHook = hook;
        }
    }
}
