/*
 * Maps a work mode to a fixed interval: Normal gives 15, EconomiaDeEnergia gives 60 and Emergencia
 * gives 1. A null mode or any other value returns the given interval unchanged.
 */
namespace WeltaTra.Domain.Enums
{
    public class GetTimeModoDeTrabalho
    {
        public static int? GetTime(ModoDeTrabalho? modoDeTrabalho, int? intervaloDeMonitoramento)
        {
            if (modoDeTrabalho != null)
            {
                switch (modoDeTrabalho)
                {
                    case ModoDeTrabalho.Normal:
                        return 15;
                    case ModoDeTrabalho.EconomiaDeEnergia:
                        return 60;
                    case ModoDeTrabalho.Emergencia:
                        return 1;
                }
            }

            return intervaloDeMonitoramento;
        }
    }
}
