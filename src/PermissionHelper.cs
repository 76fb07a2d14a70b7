/*
 * Checks, explains and requests the app's target permissions through a Java helper class reached
 * by Unity's Android bridge. The Java object is built on first use and cached in a static field,
 * and each public method calls a static Java method through it.
 */
using UnityEngine;

public class PermissionHelper {

    private static AndroidJavaObject permissionHelper = null;

    private static AndroidJavaObject GetPermissionHelper() {
        // Only the first call creates the Java object; later calls reuse the cached one.
        if( permissionHelper == null ) {
            Debug.Log("Instantiating permissionHelper");
            permissionHelper = new AndroidJavaObject(
                "com.zenletix.permissionhelper.PermissionHelper"
            );
        }
        return permissionHelper;
    }

    public static bool IsTargetPermissionsGranted() {
        Debug.Log("GetTargetPermissions");
        return GetPermissionHelper().CallStatic<bool>(
            "isTargetPermissionsGranted"
        );
    }

    public static bool ShouldShowTargetPermissionsRationale() {
        Debug.Log("ShouldShowTargetPermissionsRationale");
        return GetPermissionHelper().CallStatic<bool>(
            "shouldShowTargetPermissionsRationale"
        );
    }

    public static void RequestTargetPermissions() {
		Debug.Log("RequestTargetPermissions");
        GetPermissionHelper().CallStatic(
            "requestTargetPermissions"
        );
    }
}
