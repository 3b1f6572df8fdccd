/*
 * Band work modes. StringEnumConverter makes Json.NET write the EnumMember text, so
 * EconomiaDeEnergia serializes as "Economia de energia". Especial is 8.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace WeltaTra.Domain.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ModoDeTrabalho
    {
        [EnumMember(Value = "Normal")]
        Normal = 1,

        [EnumMember(Value = "Economia de energia")]
        EconomiaDeEnergia = 2,

        [EnumMember(Value = "Emergência")]
        Emergencia = 3,

        [EnumMember(Value = "Especial")]
        Especial = 8
    }
}
