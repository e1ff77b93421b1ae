// Stand-in for I2 Localization's bundled SimpleJSON: imported by AutoChangeCultureInfo.cs, nothing of it is used.
namespace I2.Loc.SimpleJSON
{
}
