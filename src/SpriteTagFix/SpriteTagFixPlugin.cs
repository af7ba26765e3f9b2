/*
 * A BepInEx plugin that rewrites TextMeshPro sprite tags before they are displayed. On load, Awake
 * applies every Harmony patch in the assembly, which attaches a prefix to the TMP_Text text
 * setter. Each string assigned through that setter goes through FixSpriteTags. That method runs
 * plain ordinal substring replacement over a static, read-only dictionary of whole tags, turning
 * Korean names into English ones. Nothing is rewritten until Awake has run PatchAll; strings set
 * before then reach TextMeshPro unchanged.
 */
using System;
using System.Collections.Generic;
using BepInEx;
using HarmonyLib;
using TMPro;

namespace SpriteTagFix
{
    // Rewrites sprite tags that use Korean condition names into the English
    // sprite names present in the condition spritesheet.
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public class SpriteTagFixPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Also used as the Harmony instance id in Awake, so it identifies these patches as well as
        /// the plugin.
        /// </summary>
        public const string PluginGuid = "AuraCurseSpriteFix";
        public const string PluginName = "AuraCurse Sprite Fix";
        public const string PluginVersion = "1.0.0";

        /// <summary>
        /// Unity calls this once when BepInEx creates the plugin component; it is the only place
        /// the patches are installed.
        /// </summary>
        void Awake()
        {
            // PatchAll with no arguments scans the calling assembly for [HarmonyPatch] classes,
            // which is how TMPText_SetTextPatch gets applied without being named here.
            new Harmony(PluginGuid).PatchAll();
            // Logger is the per-plugin log source supplied by BaseUnityPlugin.
            Logger.LogInfo(PluginName + " " + PluginVersion + " loaded.");
        }

        // Korean sprite tags to their English equivalents, each as the bare
        // value and quoted.
        private static readonly Dictionary<string, string> SpriteReplacementMap = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            {"<sprite name=축복>", "<sprite name=bless>"}   , {"<sprite name=\"축복\">", "<sprite name=\"bless\">"},
            {"<sprite name=방어>", "<sprite name=block>"}   , {"<sprite name=\"방어\">", "<sprite name=\"block\">"},
            {"<sprite name=완충>", "<sprite name=buffer>"}   , {"<sprite name=\"완충\">", "<sprite name=\"buffer\">"},
            {"<sprite name=용기>", "<sprite name=courage>"}   , {"<sprite name=\"용기\">", "<sprite name=\"courage\">"},
            {"<sprite name=에너지자극>", "<sprite name=energize>"}   , {"<sprite name=\"에너지자극\">", "<sprite name=\"energize\">"},
            {"<sprite name=회피>", "<sprite name=evasion>"}   , {"<sprite name=\"회피\">", "<sprite name=\"evasion\">"},
            {"<sprite name=신속>", "<sprite name=fast>"}   , {"<sprite name=\"신속\">", "<sprite name=\"fast\">"},
            {"<sprite name=요새>", "<sprite name=fortify>"}   , {"<sprite name=\"요새\">", "<sprite name=\"fortify\">"},
            {"<sprite name=분노>", "<sprite name=fury>"}   , {"<sprite name=\"분노\">", "<sprite name=\"fury\">"},
            {"<sprite name=격려>", "<sprite name=inspire>"}   , {"<sprite name=\"격려\">", "<sprite name=\"inspire\">"},
            {"<sprite name=단열>", "<sprite name=insulate>"}   , {"<sprite name=\"단열\">", "<sprite name=\"insulate\">"},
            {"<sprite name=무적>", "<sprite name=invulnerable>"}   , {"<sprite name=\"무적\">", "<sprite name=\"invulnerable\">"},
            {"<sprite name=힘>", "<sprite name=powerful>"}   , {"<sprite name=\"힘\">", "<sprite name=\"powerful\">"},
            {"<sprite name=재생>", "<sprite name=regeneration>"}   , {"<sprite name=\"재생\">", "<sprite name=\"regeneration\">"},
            {"<sprite name=강화>", "<sprite name=reinforce>"}   , {"<sprite name=\"강화\">", "<sprite name=\"reinforce\">"},
            {"<sprite name=날카로움>", "<sprite name=sharp>"}   , {"<sprite name=\"날카로움\">", "<sprite name=\"sharp\">"},
            {"<sprite name=보호막>", "<sprite name=shield>"}   , {"<sprite name=\"보호막\">", "<sprite name=\"shield\">"},
            {"<sprite name=음표>", "<sprite name=stanza>"}   , {"<sprite name=\"음표\">", "<sprite name=\"stanza\">"},
            {"<sprite name=음표i>", "<sprite name=stanzai>"}   , {"<sprite name=\"음표i\">", "<sprite name=\"stanzai\">"},
            {"<sprite name=음표ii>", "<sprite name=stanzaii>"}   , {"<sprite name=\"음표ii\">", "<sprite name=\"stanzaii\">"},
            {"<sprite name=음표iii>", "<sprite name=stanzaiii>"}   , {"<sprite name=\"음표iii\">", "<sprite name=\"stanzaiii\">"},
            {"<sprite name=은신>", "<sprite name=stealth>"}   , {"<sprite name=\"은신\">", "<sprite name=\"stealth\">"},
            {"<sprite name=도발>", "<sprite name=taunt>"}   , {"<sprite name=\"도발\">", "<sprite name=\"taunt\">"},
            {"<sprite name=가시>", "<sprite name=thorns>"}   , {"<sprite name=\"가시\">", "<sprite name=\"thorns\">"},
            {"<sprite name=활력>", "<sprite name=vitality>"}   , {"<sprite name=\"활력\">", "<sprite name=\"vitality\">"},
            {"<sprite name=출혈>", "<sprite name=bleed>"}   , {"<sprite name=\"출혈\">", "<sprite name=\"bleed\">"},
            {"<sprite name=화상>", "<sprite name=burn>"}   , {"<sprite name=\"화상\">", "<sprite name=\"burn\">"},
            {"<sprite name=한기>", "<sprite name=chill>"}   , {"<sprite name=\"한기\">", "<sprite name=\"chill\">"},
            {"<sprite name=균열>", "<sprite name=crack>"}   , {"<sprite name=\"균열\">", "<sprite name=\"crack\">"},
            {"<sprite name=어둠>", "<sprite name=dark>"}   , {"<sprite name=\"어둠\">", "<sprite name=\"dark\">"},
            {"<sprite name=부패>", "<sprite name=decay>"}   , {"<sprite name=\"부패\">", "<sprite name=\"decay\">"},
            {"<sprite name=무장해제>", "<sprite name=disarm>"}   , {"<sprite name=\"무장해제\">", "<sprite name=\"disarm\">"},
            {"<sprite name=파멸>", "<sprite name=doom>"}   , {"<sprite name=\"파멸\">", "<sprite name=\"doom\">"},
            {"<sprite name=피로>", "<sprite name=fatigue>"}   , {"<sprite name=\"피로\">", "<sprite name=\"fatigue\">"},
            {"<sprite name=마비>", "<sprite name=paralyze>"}   , {"<sprite name=\"마비\">", "<sprite name=\"paralyze\">"},
            {"<sprite name=광란>", "<sprite name=insane>"}   , {"<sprite name=\"광란\">", "<sprite name=\"insane\">"},
            {"<sprite name=표식>", "<sprite name=mark>"}   , {"<sprite name=\"표식\">", "<sprite name=\"mark\">"},
            {"<sprite name=독>", "<sprite name=poison>"}   , {"<sprite name=\"독\">", "<sprite name=\"poison\">"},
            {"<sprite name=신성화>", "<sprite name=sanctify>"}   , {"<sprite name=\"신성화\">", "<sprite name=\"sanctify\">"},
            {"<sprite name=속박>", "<sprite name=shackle>"}   , {"<sprite name=\"속박\">", "<sprite name=\"shackle\">"},
            {"<sprite name=통찰>", "<sprite name=sight>"}   , {"<sprite name=\"통찰\">", "<sprite name=\"sight\">"},
            {"<sprite name=침묵>", "<sprite name=silence>"}   , {"<sprite name=\"침묵\">", "<sprite name=\"silence\">"},
            {"<sprite name=감속>", "<sprite name=slow>"}   , {"<sprite name=\"감속\">", "<sprite name=\"slow\">"},
            {"<sprite name=감전>", "<sprite name=spark>"}   , {"<sprite name=\"감전\">", "<sprite name=\"spark\">"},
            {"<sprite name=부담감>", "<sprite name=stress>"}   , {"<sprite name=\"부담감\">", "<sprite name=\"stress\">"},
            {"<sprite name=취약>", "<sprite name=vulnerable>"}   , {"<sprite name=\"취약\">", "<sprite name=\"vulnerable\">"},
            {"<sprite name=무기력>", "<sprite name=weak>"}   , {"<sprite name=\"무기력\">", "<sprite name=\"weak\">"},
            {"<sprite name=물기>", "<sprite name=wet>"}   , {"<sprite name=\"물기\">", "<sprite name=\"wet\">"},
            {"<sprite name=완화>", "<sprite name=mitigate>"}   , {"<sprite name=\"완화\">", "<sprite name=\"mitigate\">"},
            {"<sprite name=열광>", "<sprite name=zeal>"}   , {"<sprite name=\"열광\">", "<sprite name=\"zeal\">"},
            {"<sprite name=재앙>", "<sprite name=scourge>"}   , {"<sprite name=\"재앙\">", "<sprite name=\"scourge\">"},
            {"<sprite name=마법검>", "<sprite name=spellsword>"}   , {"<sprite name=\"마법검\">", "<sprite name=\"spellsword\">"},
            {"<sprite name=녹>", "<sprite name=rust>"}   , {"<sprite name=\"녹\">", "<sprite name=\"rust\">"},
            {"<sprite name=수면>", "<sprite name=sleep>"}   , {"<sprite name=\"수면\">", "<sprite name=\"sleep\">"},
            {"<sprite name=흡수>", "<sprite name=leech>"}   , {"<sprite name=\"흡수\">", "<sprite name=\"leech\">"},
            {"<sprite name=주입>", "<sprite name=infuse>"}   , {"<sprite name=\"주입\">", "<sprite name=\"infuse\">"},
            {"<sprite name=청색 룬>", "<sprite name=runeblue>"}, {"<sprite name=\"청색 룬\">", "<sprite name=\"runeblue\">"},
            {"<sprite name=적색 룬>", "<sprite name=runered>"}, {"<sprite name=\"적색 룬\">", "<sprite name=\"runered\">"},
            {"<sprite name=녹색 룬>", "<sprite name=runegreen>"}, {"<sprite name=\"녹색 룬\">", "<sprite name=\"runegreen\">"},
        };

        /// <summary>
        /// Internal so the patch class in the same assembly can call it. It builds its result by
        /// replacing every key of SpriteReplacementMap in turn, so one call makes one Replace pass
        /// per entry (120 in all). For example, an unquoted tag whose entry maps to poison becomes
        /// "&lt;sprite name=poison&gt;", and a quoted one becomes "&lt;sprite name=\"poison\"&gt;".
        /// Only exact tag forms listed in the map match; a tag with extra attributes or different
        /// spacing passes through untouched.
        /// </summary>
        internal static string FixSpriteTags(string text)
        {
            // Null and empty strings are returned as they came, so the setter still receives null
            // when null was assigned.
            if (string.IsNullOrEmpty(text))
                return text;
            // Each key ends with ">", so a short name cannot match inside a longer one. The stanza
            // key therefore never hits the stanzai tag, and the dictionary's enumeration order
            // does not change the result. No replacement value contains a key, so a tag rewritten
            // by one pass is not rewritten again by a later one. Ordinal matching compares the
            // exact characters, with no culture rules applied.
            foreach (var kv in SpriteReplacementMap)
                text = text.Replace(kv.Key, kv.Value);
            // Text without any listed tag comes back with the same content, so English-only
            // strings are unaffected.
            return text;
        }
    }

    // Rewrites sprite tags in every string assigned through TMP_Text.text.
    [HarmonyPatch(typeof(TMP_Text), "set_text")]
    static class TMPText_SetTextPatch
    {
        /// <summary>
        /// __0 is Harmony's positional name for the setter's first parameter, the incoming value.
        /// Taking it by ref lets the prefix swap in the rewritten string before the original setter
        /// body runs. The prefix returns void, so the original setter always runs afterwards.
        /// </summary>
        static void Prefix(ref string __0)
        {
            // This runs on every text assignment to any TMP_Text, so its cost adds to every UI
            // text update.
            __0 = SpriteTagFixPlugin.FixSpriteTags(__0);
        }
    }
}
