// Stand-in for the Parse SDK's namespace: NativeInterface imports it and uses nothing from it.
namespace Parse { }
