/*
 * Converts messages in both directions between the designer's ValidationError, the extensibility
 * Message and the store's SerializationResult. Error maps to Error and Warning to Warning. Any
 * other severity becomes Information, Message or Info. Debug messages are dropped when converting
 * toward the error list or a serialization result. Both single-message converters return null for
 * null input instead of throwing.
 */
using System;
using System.Collections.Generic;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.UI;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Shell;

namespace LannoTo.ORDesigner.Extensibility
{
    /// <summary>
    /// Turns the designer's validation errors and the serializer's messages into messages of the
    /// extensibility model and back. Severity maps Error, Warning and Information onto the error list's
    /// categories; debug messages have no place in the error list.
    /// </summary>
    internal static class MessageConverter
    {
        internal static Message ValidationErrorToMessage(ValidationError error)
        {
            if (error == null)
                return null;
            Message message = new Message(error.Exception);
            // A category other than Error or Warning, such as Message, becomes Information.
            message.Severity = error.category == TaskErrorCategory.Error ? Severity.Error
                : error.category == TaskErrorCategory.Warning ? Severity.Warning : Severity.Information;
            message.ObjectReference = error.element;
            return message;
        }

        internal static ValidationError MessageToValidationError(Message message)
        {
            if (message == null || message.Severity == Severity.Debug)
                return null;
            TaskErrorCategory category = message.Severity == Severity.Error ? TaskErrorCategory.Error
                : message.Severity == Severity.Warning ? TaskErrorCategory.Warning : TaskErrorCategory.Message;
            // The message carries no error type or property id, so the error gets Unknown and an
            // empty property Guid. A reference that is not a ModelElement becomes null.
            ValidationError error = new ValidationError(ValidationErrorType.Unknown, category, message.ObjectReference as ModelElement, Guid.Empty);
            // When there is no exception, one is built from the description, so the error still
            // carries text.
            error.Exception = message.Exception ?? new Exception(message.Description);
            return error;
        }

        internal static void SerializationMessageToMessage(ICollection<Message> errors, SerializationResult result)
        {
            foreach (SerializationMessage serializationMessage in result)
            {
                // The serialization message's string form becomes the text. Its kind is kept only
                // as severity.
                Message message = new Message(serializationMessage.ToString());
                message.Severity = serializationMessage.Kind == SerializationMessageKind.Error ? Severity.Error
                    : serializationMessage.Kind == SerializationMessageKind.Warning ? Severity.Warning : Severity.Information;
                errors.Add(message);
            }
        }

        internal static void MessageToSerializationMessage(SerializationResult result, IEnumerable<Message> errors)
        {
            foreach (Message message in errors)
            {
                if (message.Severity == Severity.Debug)
                    continue;
                SerializationMessageKind kind = message.Severity == Severity.Error ? SerializationMessageKind.Error
                    : message.Severity == Severity.Warning ? SerializationMessageKind.Warning : SerializationMessageKind.Info;
                // No file name or position is known, so an empty path and a line and column of
                // zero are passed.
                SerializationUtilities.AddMessage(result, string.Empty, kind, message.Description, 0, 0);
            }
        }
    }
}
