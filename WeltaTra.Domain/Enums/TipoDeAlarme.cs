/*
 * Alarm kinds a band reports. SalvadorDeAlarme maps each to a TipoDeNotificacao with a different
 * number, for example Sos 1 to SOS 5.
 */
using System.Runtime.Serialization;

namespace WeltaTra.Domain.Enums
{
    public enum TipoDeAlarme
    {
        [EnumMember(Value = "S.O.S")]
        Sos = 1,

        [EnumMember(Value = "Bateria Baixa")]
        BateriaBaixa = 2,

        [EnumMember(Value = "Queda")]
        Queda = 3,

        [EnumMember(Value = "Fora do Pulso")]
        ForaDoPulso = 4
    }
}
