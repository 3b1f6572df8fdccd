// Stand-in for Swashbuckle.Swagger.Annotations (package Swashbuckle.Core), which is not served:
// the two attributes that IntegracaoController carries. Nothing here serves a swagger document.
using System;

namespace Swashbuckle.Swagger.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public class SwaggerResponseAttribute : Attribute
    {
        public SwaggerResponseAttribute(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }

        public Type Type { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class SwaggerOperationAttribute : Attribute
    {
        public string[] Tags { get; set; }
    }
}
