using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Battle type of a match, team or queue.
    /// </summary>
    [ProtoContract(Name = @"BattleTypeProto")]
    public enum BattleTypeProto
    {
        [ProtoEnum(Name = @"RANKING", Value = 1)]
        RANKING = 1,
        [ProtoEnum(Name = @"TOURNAMENT", Value = 2)]
        TOURNAMENT = 2,
    }
}
