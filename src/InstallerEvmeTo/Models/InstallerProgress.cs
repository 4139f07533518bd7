/*
 * One progress report from InstallerService to the progress form: a status line and a percentage.
 */
namespace InstallerEvmeTo.Models
{
    public class InstallerProgress
    {
        public string Status { get; set; }
        public double Percentage { get; set; }
    }
}
