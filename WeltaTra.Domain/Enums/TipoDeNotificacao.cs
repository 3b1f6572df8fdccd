/*
 * Notification kinds. Queda through ForaDoPulso, values 4 to 7, mirror TipoDeAlarme under shifted
 * numbers, and EnumMember supplies the labels. There is no member 0, which is the default
 * SalvadorDeAlarme sends for an unmatched alarm type.
 */
using System.Runtime.Serialization;

namespace WeltaTra.Domain.Enums
{
    public enum TipoDeNotificacao
    {
        [EnumMember(Value = "Frequência Cardíaca")]
        FrequenciaCardiaca = 1,

        [EnumMember(Value = "Pressão")]
        Pressao = 2,

        [EnumMember(Value = "Saturação")]
        Saturacao = 3,

        [EnumMember(Value = "Queda")]
        Queda = 4,

        [EnumMember(Value = "S.O.S")]
        SOS = 5, 

        [EnumMember(Value = "Bateria Baixa")]
        BateriaBaixa = 6,

        [EnumMember(Value = "Fora do Pulso")]
        ForaDoPulso = 7
    }
}
