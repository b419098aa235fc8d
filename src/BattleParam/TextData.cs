/*
 * Adds nothing to DialogParamBase; it only inherits all of its serialized log fields.
 */
using System;
using BattleParam;

namespace BattleParam
{
    [Serializable]
    public class TextData : DialogParamBase
    {

    }
}
