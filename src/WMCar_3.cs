public class WMCar_3 : WMCar
{
}
