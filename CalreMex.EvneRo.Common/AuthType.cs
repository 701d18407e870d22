/*
 * Authentication modes: internal, external or certificate.
 */
namespace CalreMex.EvneRo.Common
{
    public enum AuthType
    {
        Internal,
        External,
        Certificate
    }
}
