/*
 * Harmony prefixes on three TransformAccessArray entry points (Add, SetTransforms and the
 * array-plus-int constructor) swap null Transform arguments for the transform of one shared hidden
 * GameObject before the original method runs. The placeholder is built lazily on first need and
 * survives scene loads. Arrays are edited in place, so the caller's own array ends up holding the
 * placeholder.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using System;
using System.Reflection;
using UnityEngine;

[BepInPlugin("fix.taa.nullguard", "TAA NullGuard (Placeholder)", "1.1.0")]
[BepInProcess("AcrossTheObelisk.exe")]
public sealed class TaaNullGuardPlugin : BaseUnityPlugin
{
    internal static ManualLogSource Log;

    private void Awake()
    {
        Log = Logger;

        // PatchAll finds the three [HarmonyPatch] classes below, and each resolves its own target
        // through TargetMethod.
        new Harmony("fix.taa.nullguard").PatchAll();

        Logger.LogInfo("[TAA NullGuard Placeholder] Patched TransformAccessArray: Add(Transform), SetTransforms(Transform[]), .ctor(Transform[], int)");
    }
}

internal static class TaaPlaceholder
{
    /// <summary>
    /// Unity's overloaded == treats a destroyed object as null, so if the placeholder is ever
    /// destroyed, the next call builds a new one.
    /// </summary>
    private static Transform _placeholder;
    private static bool _creating;

    public static Transform GetOrCreate()
    {
        if (_placeholder != null) return _placeholder;
        // While a placeholder is being built, a nested call returns the current field (null or
        // destroyed) instead of starting a second GameObject.
        if (_creating) return _placeholder;

        _creating = true;
        try
        {
            var go = new GameObject("__TAA_NULL_PLACEHOLDER__");
            // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes, and
            // DontDestroyOnLoad keeps it across scene changes.
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);

            // Put it somewhere that won't obscure gameplay (or nuke physics queries).
            go.transform.position = new Vector3(99999f, 99999f, 99999f);
            go.transform.rotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;

            _placeholder = go.transform;
            return _placeholder;
        }
        finally
        {
            // Runs even if construction throws, so a later call can try again.
            _creating = false;
        }
    }

    // Replace nulls in-place without cloning the array.
    public static void ReplaceNullsInPlace(Transform[] transforms)
    {
        if (transforms == null || transforms.Length == 0) return;

        var ph = GetOrCreate();
        for (int i = 0; i < transforms.Length; i++)
        {
            // Unity's == also matches destroyed transforms, so those are replaced too.
            if (transforms[i] == null)
                transforms[i] = ph;
        }
    }
}

// --- Patches ---

// TransformAccessArray.Add(Transform transform)
[HarmonyPatch]
internal static class Patch_TAA_AddTransform
{
    private static Type TargetType()
    {
        // TransformAccessArray is in UnityEngine.Jobs (module)
        return AccessTools.TypeByName("UnityEngine.Jobs.TransformAccessArray");
    }

    private static MethodBase TargetMethod()
    {
        return AccessTools.Method(TargetType(), "Add", new Type[] { typeof(Transform) });
    }

    /// <summary>
    /// ref lets the prefix change the argument the original Add receives.
    /// </summary>
    private static void Prefix(ref Transform transform)
    {
        if (transform == null)
            transform = TaaPlaceholder.GetOrCreate();
    }
}

// In case something passes arrays (tools / utilities / future calls)
[HarmonyPatch]
internal static class Patch_TAA_SetTransforms
{
    private static Type TargetType()
    {
        return AccessTools.TypeByName("UnityEngine.Jobs.TransformAccessArray");
    }

    private static MethodBase TargetMethod()
    {
        return AccessTools.Method(TargetType(), "SetTransforms", new Type[] { typeof(Transform[]) });
    }

    /// <summary>
    /// No ref is needed because the elements are changed inside the caller's array; a null array
    /// passes through untouched.
    /// </summary>
    private static void Prefix(Transform[] transforms)
    {
        TaaPlaceholder.ReplaceNullsInPlace(transforms);
    }
}

[HarmonyPatch]
internal static class Patch_TAA_Ctor_ArrayInt
{
    private static Type TargetType()
    {
        return AccessTools.TypeByName("UnityEngine.Jobs.TransformAccessArray");
    }

    private static MethodBase TargetMethod()
    {
        return AccessTools.Constructor(TargetType(), new Type[] { typeof(Transform[]), typeof(int) });
    }

    /// <summary>
    /// The prefix runs before the constructor body, so the constructor receives the cleaned array;
    /// the int argument is not bound.
    /// </summary>
    private static void Prefix(Transform[] transforms)
    {
        TaaPlaceholder.ReplaceNullsInPlace(transforms);
    }
}
