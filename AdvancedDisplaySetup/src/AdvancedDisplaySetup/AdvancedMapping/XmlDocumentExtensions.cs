/*
 * Turns a lambda that reads a property into that property's name. The name is used both to create
 * an XML element and to read the text of the one matching element back.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Tobii.EyeX.Configuration.Common;
using System.Xml;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping
{
    internal static class XmlDocumentExtensions
    {
        public static XmlElement CreateElement<TProperty>(this XmlDocument xmlDocument, Expression<Func<TProperty>> property)
        {
            return xmlDocument.CreateElement(GetName(property));
        }

        public static string GetValueFromNode<TProperty>(this XmlDocument xmlDocument, string rootNode, Expression<Func<TProperty>> property)
        {
            // Builds an XPath such as //Parameters/MonitorWidth, which matches that element under
            // a Parameters element at any depth.
            var nodeList = xmlDocument.SelectNodes(String.Join(String.Empty, "//", rootNode, "/", GetName(property)));
            // Exactly one match is required; none or several throw.
            if(nodeList == null || nodeList.Count != 1)
                throw new InvalidOperationException();

            var node = nodeList.Item(0);
            if (node != null)
                return node.InnerText;
            throw new InvalidOperationException();
        }

        public static string GetName<TProperty>(Expression<Func<TProperty>> property)
        {
            var expression = property as LambdaExpression;

            MemberExpression memberExpression;
            // A UnaryExpression body appears when the member access is wrapped in a conversion.
            // Otherwise the body must itself be a member access, or the cast throws
            // InvalidCastException.
            if (expression.Body is UnaryExpression)
            {
                memberExpression = (MemberExpression) ((UnaryExpression) expression.Body).Operand;
            }
            else
            {
                memberExpression = (MemberExpression) expression.Body;
            }
            return memberExpression.Member.Name;
        }
    }
}
