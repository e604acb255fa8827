public class WMCar_4 : WMCar
{
}
