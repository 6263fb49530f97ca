/*
 * Maps each part between a single global integer code and a pair of part type and per-type part
 * code, and builds the SnailParts record for every code. Each part type owns its own numeric range
 * of global codes, written out both as an enum and as a parallel int array that
 * GetAllPartCodeByPartType hands out by SelectedPartMode. DecodeFromCode turns one global code
 * into a new SnailParts carrying type, per-type code, display name, a price that may depend on the
 * configured business model and, for adornments, offsets per body part; CodeFromBodyPart maps type
 * and per-type code back. A part added to an enum needs a matching array entry, a decode case and
 * an encode case. Unknown input decodes to a NONE part and encodes to -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp.Reference
{
    public static class BodypartLoader
    {
        /// <summary>
        /// Global codes 0 to 5 for bodies. DecodeFromCode uses each member's ToString as the part's
        /// name, so renaming a member changes the name string callers receive.
        /// </summary>
        public enum BodyPartNames
        {
            Swifty = 0,
            Bigboy = 1,
            Pinkie = 2,
            Grumpy = 3,
            Anulu = 4,
            Junior = 5,
        }

        /// <summary>
        /// Global codes 50 to 55 for shells; the range has to stay apart from the other enums
        /// because DecodeFromCode matches all of them in one switch.
        /// </summary>
        public enum ShellNames
        {
            Shell = 50,
            Chocolate = 51,
            Flamey = 52,
            Trailer = 53,
            Cauldron = 54,
            Whirligig = 55,
        }

        /// <summary>
        /// Global codes 250 to 254 for skins. The member names, suffix included, become the part
        /// name as written, for example "Tron_3".
        /// </summary>
        public enum SkinNames
        {
            NoSkin_1 = 250,
            SteamShell_2 = 251,
            Tron_3 = 252,
            DragoSnail_4 = 253,
            Clown_5 = 254,
        }

        /// <summary>
        /// Global codes 350 to 357 for adornments. None is a real adornment with global code 350
        /// and per-type code 0, separate from the NONE fallback that DecodeFromCode returns for
        /// unknown codes.
        /// </summary>
        public enum AdornmentNames
        {
            None = 350,
            Helmet = 351,
            Retro = 352,
            Cowboy = 353,
            Punk = 354,
            Spiky = 355,
            Baseball = 356,
            Winter = 357,
        }

        /// <summary>
        /// Global codes 500 to 503 for extensions, decoded to per-type codes 0 to 3.
        /// </summary>
        public enum ExtensionNames
        {
            None = 500,
            Bronze = 501,
            Silver = 502,
            Gold = 503
        }

        /// <summary>
        /// Each array lists the same values as its enum, in declaration order. They are public,
        /// static and writable, and GetAllPartCodeByPartType returns these exact instances.
        /// </summary>
        public static int[] bodyPartCode = new int[] { 0, 1, 2, 3, 4, 5 };
        public static int[] shellPartCode = new int[] { 50, 51, 52, 53, 54, 55 };
        public static int[] skinPartCode = new int[] { 250, 251, 252, 253, 254 };
        public static int[] adornmentPartCode = new int[] { 350, 351, 352, 353, 354, 355, 356, 357 };
        public static int[] extensionPartCode = new int[] { 500, 501, 502, 503 };

        /// <summary>
        /// Returns the shared static array itself, so a caller that writes into it changes the list
        /// for every later caller. Example: SelectedPartMode.SHELL gives { 50, 51, 52, 53, 54, 55
        /// }, and each value can be passed to DecodeFromCode.
        /// </summary>
        public static int[] GetAllPartCodeByPartType(SelectedPartMode partType)
        {
            switch (partType)
            {
                case SelectedPartMode.ADORNMENT:
                    return adornmentPartCode;

                case SelectedPartMode.BODY:
                    return bodyPartCode;

                case SelectedPartMode.SHELL:
                    return shellPartCode;

                case SelectedPartMode.SKIN:
                    return skinPartCode;

                case SelectedPartMode.EXTENSION:
                    return extensionPartCode;

                // NONE and any other mode get null rather than an empty array, so a caller that
                // loops over the result has to handle null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a new SnailParts for a global code on every call, so callers can change the
        /// result without affecting later calls. Example: 3 (Grumpy) gives snailpart BODY, partcode
        /// 4, name "Grumpy", and price 50 under the Premium business model or 0 otherwise.
        /// </summary>
        public static SnailParts DecodeFromCode(int bodyPartCode)
        {
            // Read from GameConfiguration.Instance before the switch, so the instance has to exist
            // for every call, even for codes whose price does not depend on it, and prices follow
            // the model as it is at call time.
            bool isPremium = GameConfiguration.Instance.businessModel == GameConfiguration.BusinessModel.Premium;

            // Every case label is an enum value cast to int, and all five enums share this one
            // switch. Two members with equal values would make a duplicate case label, which C#
            // rejects at compile time.
            switch(bodyPartCode)
            {
                // Body per-type codes go 1, 2, 3, 4 and then jump to 17 and 18; CodeFromBodyPart's
                // BODY branch must list the same pairs. Body and shell parts never set the offset
                // dictionaries, unlike adornments, extensions and the fallback.
                case (int)BodyPartNames.Swifty:
                    return new SnailParts { snailpart = SelectedPartMode.BODY, partcode = 1, name = ((BodyPartNames)bodyPartCode).ToString(), price = 0 };

                case (int)BodyPartNames.Bigboy:
                    return new SnailParts { snailpart = SelectedPartMode.BODY, partcode = 2, name = ((BodyPartNames)bodyPartCode).ToString(), price = 0 };

                case (int)BodyPartNames.Pinkie:
                    return new SnailParts { snailpart = SelectedPartMode.BODY, partcode = 3, name = ((BodyPartNames)bodyPartCode).ToString(), price = 0 };

                // Grumpy, Anulu and Junior cost 50 only when the business model is Premium and are
                // free otherwise; Swifty, Bigboy and Pinkie are free in both.
                case (int)BodyPartNames.Grumpy:
                    return new SnailParts { snailpart = SelectedPartMode.BODY, partcode = 4, name = ((BodyPartNames)bodyPartCode).ToString(), price = isPremium ? 50 : 0 };

                case (int)BodyPartNames.Anulu:
                    return new SnailParts { snailpart = SelectedPartMode.BODY, partcode = 17, name = ((BodyPartNames)bodyPartCode).ToString(), price = isPremium ? 50 : 0 };

                case (int)BodyPartNames.Junior:
                    return new SnailParts { snailpart = SelectedPartMode.BODY, partcode = 18, name = ((BodyPartNames)bodyPartCode).ToString(), price = isPremium ? 50 : 0 };

                // Shells reuse the body per-type codes 1 to 4, 17 and 18, so partcode alone does
                // not say which part is meant without snailpart.
                case (int)ShellNames.Shell:
                    return new SnailParts { snailpart = SelectedPartMode.SHELL, partcode = 1, name = ((ShellNames)bodyPartCode).ToString(), price = 0 };

                case (int)ShellNames.Chocolate:
                    return new SnailParts { snailpart = SelectedPartMode.SHELL, partcode = 2, name = ((ShellNames)bodyPartCode).ToString(), price = 0 };

                case (int)ShellNames.Flamey:
                    // Flamey and Trailer cost 50 under Premium, free otherwise; Shell and
                    // Chocolate above are always free.
                    return new SnailParts { snailpart = SelectedPartMode.SHELL, partcode = 3, name = ((ShellNames)bodyPartCode).ToString(), price = isPremium ? 50 : 0 };

                case (int)ShellNames.Trailer:
                    return new SnailParts { snailpart = SelectedPartMode.SHELL, partcode = 4, name = ((ShellNames)bodyPartCode).ToString(), price = isPremium ? 50 : 0 };

                // Cauldron and Whirligig are the dearest shells: 100 under Premium, free
                // otherwise.
                case (int)ShellNames.Cauldron:
                    return new SnailParts { snailpart = SelectedPartMode.SHELL, partcode = 17, name = ((ShellNames)bodyPartCode).ToString(), price = isPremium ? 100 : 0 };

                case (int)ShellNames.Whirligig:
                    return new SnailParts { snailpart = SelectedPartMode.SHELL, partcode = 18, name = ((ShellNames)bodyPartCode).ToString(), price = isPremium ? 100 : 0 };

                // Skins use per-type code 0 for NoSkin_1 and then 5 to 8. Their price is fixed at
                // 250 to 254, the same number as the global code, and does not depend on the
                // business model.
                case (int)SkinNames.NoSkin_1:
                    return new SnailParts { snailpart = SelectedPartMode.SKIN, partcode = 0, name = ((SkinNames)bodyPartCode).ToString(), price = 250 };

                case (int)SkinNames.SteamShell_2:
                    return new SnailParts { snailpart = SelectedPartMode.SKIN, partcode = 5, name = ((SkinNames)bodyPartCode).ToString(), price = 251 };

                case (int)SkinNames.Tron_3:
                    return new SnailParts { snailpart = SelectedPartMode.SKIN, partcode = 6, name = ((SkinNames)bodyPartCode).ToString(), price = 252 };

                case (int)SkinNames.DragoSnail_4:
                    return new SnailParts { snailpart = SelectedPartMode.SKIN, partcode = 7, name = ((SkinNames)bodyPartCode).ToString(), price = 253 };

                case (int)SkinNames.Clown_5:
                    return new SnailParts { snailpart = SelectedPartMode.SKIN, partcode = 8, name = ((SkinNames)bodyPartCode).ToString(), price = 254 };

                // Adornment offsets are dictionaries keyed by (int)SelectedBodypart. None fills
                // only BODY, SHELL, ANTENNA and EYE, each with the identity setting (zero
                // position, unit scale, zero rotation). Reading SKIN or CHECKS from it through the
                // Dictionary indexer throws KeyNotFoundException, because those keys are never
                // added.
                case (int)AdornmentNames.None:
                    SnailParts AdornmentNames_None_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 0,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    // Dictionary.Add throws on a repeated key, so each SelectedBodypart can be
                    // added only once per dictionary in a case.
                    AdornmentNames_None_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_None_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_None_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    AdornmentNames_None_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    AdornmentNames_None_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_None_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    AdornmentNames_None_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));
                    AdornmentNames_None_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(1, 1, 1));
                    AdornmentNames_None_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    AdornmentNames_None_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));
                    AdornmentNames_None_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1, 1, 1));
                    AdornmentNames_None_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    return AdornmentNames_None_Parts;

                // Helmet is free in both models. Like every adornment after None, it fills six
                // keys: None's four plus SKIN and CHECKS.
                case (int)AdornmentNames.Helmet:
                    SnailParts AdornmentNames_Helmet_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 1,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    AdornmentNames_Helmet_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_Helmet_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_Helmet_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    AdornmentNames_Helmet_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    AdornmentNames_Helmet_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_Helmet_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    // The antenna moves 0.02 down the y axis and is scaled uniformly to about
                    // 0.68. The eye moves 0.01 along z and grows to 1.1.
                    AdornmentNames_Helmet_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0f, -0.02f, 0f));
                    AdornmentNames_Helmet_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.6823607f, 0.6823607f, 0.6823607f));
                    AdornmentNames_Helmet_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    AdornmentNames_Helmet_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(0f, 0f, 0.01f));
                    AdornmentNames_Helmet_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Helmet_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    // SKIN stays at identity for Helmet; every later adornment gives SKIN an
                    // offset of its own.
                    AdornmentNames_Helmet_Parts.positionOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));
                    AdornmentNames_Helmet_Parts.scaleOffset.Add((int)SelectedBodypart.SKIN, new Vector3(1, 1, 1));
                    AdornmentNames_Helmet_Parts.rotationOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));

                    // CHECKS is moved on y and z but not scaled, unlike Retro, Cowboy, Spiky,
                    // Baseball and Winter.
                    AdornmentNames_Helmet_Parts.positionOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0f, -0.022f, 0.02f));
                    AdornmentNames_Helmet_Parts.scaleOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(1f, 1f, 1f));
                    AdornmentNames_Helmet_Parts.rotationOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0, 0, 0));

                    return AdornmentNames_Helmet_Parts;

                // Retro is free in both models. It moves antenna, eye, skin and checks off their
                // origin and scales the antenna down to 0.55 and the other three up to 1.1.
                case (int)AdornmentNames.Retro:
                    SnailParts AdornmentNames_Retro_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 2,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    AdornmentNames_Retro_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_Retro_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_Retro_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    AdornmentNames_Retro_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    AdornmentNames_Retro_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_Retro_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    // Retro's antenna offset is one of the few with a non-zero x (-0.02); eye and
                    // skin share x and y and differ only in z.
                    AdornmentNames_Retro_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(-0.02f, -0.06f, 0.01f));
                    AdornmentNames_Retro_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.55f, 0.55f, 0.55f));
                    AdornmentNames_Retro_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    AdornmentNames_Retro_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(-0.057f, -0.022f, 0.01f));
                    AdornmentNames_Retro_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Retro_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    AdornmentNames_Retro_Parts.positionOffset.Add((int)SelectedBodypart.SKIN, new Vector3(-0.057f, -0.022f, 0.02f));
                    AdornmentNames_Retro_Parts.scaleOffset.Add((int)SelectedBodypart.SKIN, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Retro_Parts.rotationOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));

                    AdornmentNames_Retro_Parts.positionOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(-0.03f, -0.01f, 0.02f));
                    AdornmentNames_Retro_Parts.scaleOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Retro_Parts.rotationOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0, 0, 0));

                    return AdornmentNames_Retro_Parts;

                // Cowboy, Punk, Spiky, Baseball and Winter all cost 20 under Premium and are free
                // otherwise.
                case (int)AdornmentNames.Cowboy:
                    SnailParts AdornmentNames_Cowboy_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 3,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = isPremium ? 20 : 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    AdornmentNames_Cowboy_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_Cowboy_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_Cowboy_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    // Cowboy is the only adornment with a non-zero SHELL offset (0.04 down y).
                    // BODY stays at identity in every adornment case.
                    AdornmentNames_Cowboy_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, -0.04f, 0));
                    AdornmentNames_Cowboy_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_Cowboy_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    AdornmentNames_Cowboy_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0f, -0.07f, 0.01f));
                    AdornmentNames_Cowboy_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.55f, 0.55f, 0.55f));
                    AdornmentNames_Cowboy_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    // Cowboy moves the eye to x -0.03, as Retro does with -0.057, while Helmet and
                    // Punk keep it centred on x.
                    AdornmentNames_Cowboy_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(-0.03f, -0.03f, 0.015f));
                    AdornmentNames_Cowboy_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Cowboy_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    AdornmentNames_Cowboy_Parts.positionOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0f, -0.03f, 0.02f));
                    AdornmentNames_Cowboy_Parts.scaleOffset.Add((int)SelectedBodypart.SKIN, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Cowboy_Parts.rotationOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));

                    AdornmentNames_Cowboy_Parts.positionOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0f, 0.02f, 0.02f));
                    AdornmentNames_Cowboy_Parts.scaleOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Cowboy_Parts.rotationOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0, 0, 0));

                    return AdornmentNames_Cowboy_Parts;

                // Punk scales the antenna to 0.7 and uses one identical offset for SKIN and
                // CHECKS, both left at unit scale.
                case (int)AdornmentNames.Punk:
                    SnailParts AdornmentNames_Punk_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 4,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = isPremium ? 20 : 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    AdornmentNames_Punk_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_Punk_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_Punk_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    AdornmentNames_Punk_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    AdornmentNames_Punk_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_Punk_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    AdornmentNames_Punk_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0f, -0.04f, 0f));
                    AdornmentNames_Punk_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.7f, 0.7f, 0.7f));
                    AdornmentNames_Punk_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    AdornmentNames_Punk_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(0f, 0f, 0.01f));
                    AdornmentNames_Punk_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Punk_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    AdornmentNames_Punk_Parts.positionOffset.Add((int)SelectedBodypart.SKIN, new Vector3(-0.01f, -0.01f, 0.015f));
                    AdornmentNames_Punk_Parts.scaleOffset.Add((int)SelectedBodypart.SKIN, new Vector3(1, 1, 1));
                    AdornmentNames_Punk_Parts.rotationOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));

                    AdornmentNames_Punk_Parts.positionOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(-0.01f, -0.01f, 0.015f));
                    AdornmentNames_Punk_Parts.scaleOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(1, 1, 1));
                    AdornmentNames_Punk_Parts.rotationOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0, 0, 0));

                    return AdornmentNames_Punk_Parts;

                // Spiky has the largest antenna scale of the adornments (0.8) and gives SKIN and
                // CHECKS matching offsets and scales.
                case (int)AdornmentNames.Spiky:
                    SnailParts AdornmentNames_Spiky_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 5,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = isPremium ? 20 : 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    AdornmentNames_Spiky_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_Spiky_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_Spiky_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    AdornmentNames_Spiky_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    AdornmentNames_Spiky_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_Spiky_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    AdornmentNames_Spiky_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.025f, -0.055f, 0f));
                    AdornmentNames_Spiky_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.8f, 0.8f, 0.8f));
                    AdornmentNames_Spiky_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    AdornmentNames_Spiky_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(0.032f, -0.01f, 0.01f));
                    // This eye scale is not uniform: 1.4 on x against 1.3 on y and z. In every
                    // other case the three components of a scale are equal.
                    AdornmentNames_Spiky_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1.4f, 1.3f, 1.3f));
                    AdornmentNames_Spiky_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    AdornmentNames_Spiky_Parts.positionOffset.Add((int)SelectedBodypart.SKIN, new Vector3(-0.01f, -0.02f, 0.015f));
                    AdornmentNames_Spiky_Parts.scaleOffset.Add((int)SelectedBodypart.SKIN, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Spiky_Parts.rotationOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));

                    AdornmentNames_Spiky_Parts.positionOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(-0.01f, -0.02f, 0.015f));
                    AdornmentNames_Spiky_Parts.scaleOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Spiky_Parts.rotationOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0, 0, 0));

                    return AdornmentNames_Spiky_Parts;

                // Baseball and Winter share the same antenna and eye positions but use different
                // scales for them.
                case (int)AdornmentNames.Baseball:
                    SnailParts AdornmentNames_Baseball_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 6,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = isPremium ? 20 : 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    AdornmentNames_Baseball_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_Baseball_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_Baseball_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    AdornmentNames_Baseball_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    AdornmentNames_Baseball_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_Baseball_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    AdornmentNames_Baseball_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.01f, -0.05f, 0.01f));
                    AdornmentNames_Baseball_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.65f, 0.65f, 0.65f));
                    AdornmentNames_Baseball_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    // Baseball enlarges the eye most of all the adornments (1.21). Checks scale to
                    // 1.2 and skin to 1.15.
                    AdornmentNames_Baseball_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(0.032f, 0.022f, 0.02f));
                    AdornmentNames_Baseball_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1.21f, 1.21f, 1.21f));
                    AdornmentNames_Baseball_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    AdornmentNames_Baseball_Parts.positionOffset.Add((int)SelectedBodypart.SKIN, new Vector3(-0.02f, 0f, 0.02f));
                    AdornmentNames_Baseball_Parts.scaleOffset.Add((int)SelectedBodypart.SKIN, new Vector3(1.15f, 1.15f, 1.15f));
                    AdornmentNames_Baseball_Parts.rotationOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));

                    AdornmentNames_Baseball_Parts.positionOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0f, 0.02f, 0.02f));
                    AdornmentNames_Baseball_Parts.scaleOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(1.2f, 1.2f, 1.2f));
                    AdornmentNames_Baseball_Parts.rotationOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0, 0, 0));

                    return AdornmentNames_Baseball_Parts;

                // Winter keeps Baseball's positions for antenna and eye but scales them to 0.6 and
                // 1.05, and moves skin and checks up the y axis instead.
                case (int)AdornmentNames.Winter:
                    SnailParts AdornmentNames_Winter_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.ADORNMENT,
                        partcode = 7,
                        name = ((AdornmentNames)bodyPartCode).ToString(),
                        price = isPremium ? 20 : 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    AdornmentNames_Winter_Parts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    AdornmentNames_Winter_Parts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    AdornmentNames_Winter_Parts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));

                    AdornmentNames_Winter_Parts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    AdornmentNames_Winter_Parts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    AdornmentNames_Winter_Parts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));

                    AdornmentNames_Winter_Parts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.01f, -0.05f, 0.01f));
                    AdornmentNames_Winter_Parts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0.6f, 0.6f, 0.6f));
                    AdornmentNames_Winter_Parts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));

                    AdornmentNames_Winter_Parts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(0.032f, 0.022f, 0.02f));
                    AdornmentNames_Winter_Parts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1.05f, 1.05f, 1.05f));
                    AdornmentNames_Winter_Parts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    AdornmentNames_Winter_Parts.positionOffset.Add((int)SelectedBodypart.SKIN, new Vector3(-0.01f, 0.02f, 0.015f));
                    AdornmentNames_Winter_Parts.scaleOffset.Add((int)SelectedBodypart.SKIN, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Winter_Parts.rotationOffset.Add((int)SelectedBodypart.SKIN, new Vector3(0, 0, 0));

                    // Winter's CHECKS offset is the highest on y (0.04) among the adornments.
                    AdornmentNames_Winter_Parts.positionOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0.01f, 0.04f, 0.015f));
                    AdornmentNames_Winter_Parts.scaleOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(1.1f, 1.1f, 1.1f));
                    AdornmentNames_Winter_Parts.rotationOffset.Add((int)SelectedBodypart.CHECKS, new Vector3(0, 0, 0));

                    return AdornmentNames_Winter_Parts;

                // Extensions get new, empty offset dictionaries, so a caller can read Count or use
                // TryGetValue but will find no entry for any body part. None is free.
                case (int)ExtensionNames.None:
                    SnailParts ExtensionNames_None_Parts = new SnailParts
                    {
                        snailpart = SelectedPartMode.EXTENSION,
                        partcode = 0,
                        name = ((ExtensionNames)bodyPartCode).ToString(),
                        price = 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };
                    
                    return ExtensionNames_None_Parts;

                // Extensions charge in both business models, less under Premium: Bronze costs 5
                // there and 50 otherwise.
                case (int)ExtensionNames.Bronze:
                    return new SnailParts
                    {
                        snailpart = SelectedPartMode.EXTENSION,
                        partcode = 1,
                        name = ((ExtensionNames)bodyPartCode).ToString(),
                        price = isPremium ? 5 : 50,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                // Silver: 500 under Premium, 3000 otherwise.
                case (int)ExtensionNames.Silver:
                    return new SnailParts
                    {
                        snailpart = SelectedPartMode.EXTENSION,
                        partcode = 2,
                        name = ((ExtensionNames)bodyPartCode).ToString(),
                        price = isPremium ? 500 : 3000,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                // Gold: 1000 under Premium, 15000 otherwise, the highest price in the table.
                case (int)ExtensionNames.Gold:
                    return new SnailParts
                    {
                        snailpart = SelectedPartMode.EXTENSION,
                        partcode = 3,
                        name = ((ExtensionNames)bodyPartCode).ToString(),
                        price = isPremium ? 1000 : 15000,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                // Any code outside the five enums lands here, including the -1 that
                // CodeFromBodyPart returns for unknown input. The result has type NONE, partcode
                // -1 and name "none", so callers can tell it apart from a real part.
                default:
                    SnailParts NoParts = new SnailParts { 
                        snailpart = SelectedPartMode.NONE, 
                        partcode = -1, 
                        name = "none", 
                        price = 0,
                        positionOffset = new Dictionary<int, Vector3>(),
                        scaleOffset = new Dictionary<int, Vector3>(),
                        rotationOffset = new Dictionary<int, Vector3>(),
                    };

                    // Gives the same four identity entries as the None adornment, so code that
                    // reads BODY, SHELL, ANTENNA or EYE offsets from the fallback finds them.
                    NoParts.positionOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                    NoParts.scaleOffset.Add((int)SelectedBodypart.BODY, new Vector3(1, 1, 1));
                    NoParts.rotationOffset.Add((int)SelectedBodypart.BODY, new Vector3(0, 0, 0));
                        
                    NoParts.positionOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                    NoParts.scaleOffset.Add((int)SelectedBodypart.SHELL, new Vector3(1, 1, 1));
                    NoParts.rotationOffset.Add((int)SelectedBodypart.SHELL, new Vector3(0, 0, 0));
                            
                    NoParts.positionOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));
                    NoParts.scaleOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(1, 1, 1));
                    NoParts.rotationOffset.Add((int)SelectedBodypart.ANTENNA, new Vector3(0, 0, 0));
                            
                    NoParts.positionOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));
                    NoParts.scaleOffset.Add((int)SelectedBodypart.EYE, new Vector3(1, 1, 1));
                    NoParts.rotationOffset.Add((int)SelectedBodypart.EYE, new Vector3(0, 0, 0));

                    // No input makes this method return null; the worst case is this NONE record.
                    return NoParts;
            }
        }

        /// <summary>
        /// Inverse of DecodeFromCode: maps a part type and per-type code back to the global code.
        /// Example: DecodeFromCode(4) gives BODY with partcode 17, and CodeFromBodyPart(BODY, 17)
        /// gives 4 again. The pairs here and in DecodeFromCode have to be changed together.
        /// </summary>
        public static int CodeFromBodyPart(SelectedPartMode bodyPart, int bodyPartCode)
        {
            // The outer switch picks the part type and an inner switch maps the per-type code.
            // Each inner default returns -1, so an unknown per-type code never falls back to some
            // other type's table.
            switch (bodyPart)
            {
                // Body per-type codes 1 to 4, 17 and 18 map to global codes 0 to 5. A code such as
                // 5 or 0 is not listed and gives -1.
                case SelectedPartMode.BODY:
                    switch (bodyPartCode)
                    {
                        case 1:
                            return (int)BodyPartNames.Swifty;

                        case 2:
                            return (int)BodyPartNames.Bigboy;

                        case 3:
                            return (int)BodyPartNames.Pinkie;

                        case 4:
                            return (int)BodyPartNames.Grumpy;

                        case 17:
                            return (int)BodyPartNames.Anulu;

                        case 18:
                            return (int)BodyPartNames.Junior;

                        // -1 is not a value of any enum here, so passing it to DecodeFromCode
                        // yields the NONE fallback part.
                        default:
                            return -1;
                    }
                // Shells accept the same per-type codes as bodies and differ only in the result: 1
                // gives 50, 18 gives 55.
                case SelectedPartMode.SHELL:
                    switch (bodyPartCode)
                    {
                        case 1:
                            return (int)ShellNames.Shell;

                        case 2:
                            return (int)ShellNames.Chocolate;

                        case 3:
                            return (int)ShellNames.Flamey;

                        case 4:
                            return (int)ShellNames.Trailer;

                        case 17:
                            return (int)ShellNames.Cauldron;

                        case 18:
                            return (int)ShellNames.Whirligig;

                        default:
                            return -1;
                    }
                // Skins start at 0 and then skip to 5. Per-type codes 1 to 4 are not skins and
                // give -1.
                case SelectedPartMode.SKIN:
                    switch (bodyPartCode)
                    {
                        // Per-type code 0 here is a real skin (NoSkin_1, global 250), so 0 does
                        // not mean "nothing" for this type.
                        case 0:
                            return (int)SkinNames.NoSkin_1;

                        case 5:
                            return (int)SkinNames.SteamShell_2;

                        case 6:
                            return (int)SkinNames.Tron_3;

                        case 7:
                            return (int)SkinNames.DragoSnail_4;

                        case 8:
                            return (int)SkinNames.Clown_5;

                        default:
                            return -1;
                    }

                // Adornment per-type codes 0 to 7 map one to one onto global codes 350 to 357; 0
                // is the None adornment, not the fallback.
                case SelectedPartMode.ADORNMENT:
                    switch (bodyPartCode)
                    {
                        case 0:
                            return (int)AdornmentNames.None;

                        case 1:
                            return (int)AdornmentNames.Helmet;

                        case 2:
                            return (int)AdornmentNames.Retro;

                        case 3:
                            return (int)AdornmentNames.Cowboy;

                        case 4:
                            return (int)AdornmentNames.Punk;

                        case 5:
                            return (int)AdornmentNames.Spiky;

                        case 6:
                            return (int)AdornmentNames.Baseball;

                        case 7:
                            return (int)AdornmentNames.Winter;

                        default:
                            return -1;
                    }
                // Extension per-type codes 0 to 3 map onto global codes 500 to 503, and anything
                // else gives -1.
                case SelectedPartMode.EXTENSION:
                    switch (bodyPartCode)
                    {
                        case 0:
                            return (int)ExtensionNames.None;

                        case 1:
                            return (int)ExtensionNames.Bronze;

                        case 2:
                            return (int)ExtensionNames.Silver;

                        case 3:
                            return (int)ExtensionNames.Gold;

                        default:
                            return -1;
                    }

                // SelectedPartMode.NONE and any other type give -1, which DecodeFromCode turns
                // into the fallback NONE part.
                default:
                    return -1;
            }
        }
    }
}
