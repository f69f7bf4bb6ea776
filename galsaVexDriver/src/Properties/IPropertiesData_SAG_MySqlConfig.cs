/*
 * Single flag for whether the MySQL server is active.
 */
namespace galsaVex.Driver.Properties
{
    public interface IPropertiesData_SAG_MySqlConfig
    {
        bool MySqlServerActive { get; set; }
    }
}
