/*
 * Builds one async handler that dispatches on message type. Each Case pairs the exact runtime type
 * of a message with a function that casts the base-typed message to that type before calling the
 * wrapped action. Switch gathers these pairs into a dictionary and returns a single function that
 * looks up each incoming message's type.
 */
using System;
using System.Linq;
using SystemAsync;

namespace TaskLibrary.Channels
{
    public struct TypedAsyncFunc<TMessageBase, TResponseBase>
    {
        public Type Type { get; }
        public AsyncFunc<TMessageBase, TResponseBase> Func { get; }

        TypedAsyncFunc(Type type, AsyncFunc<TMessageBase, TResponseBase> func)
        {
            this.Type = type;
            this.Func = func;
        }

        public static TypedAsyncFunc<TMessageBase, TResponseBase> Case<TMessage>(AsyncAction<TMessage> action) where TMessage : TMessageBase
        {
            return new TypedAsyncFunc<TMessageBase, TResponseBase>(typeof(TMessage), async (arg, ct) => {
                // A void-style action still has to return something, so the default of the base
                // response type is returned.
                await action.Invoke((TMessage)arg, ct);
                return default(TResponseBase);
            });
        }

        public static TypedAsyncFunc<TMessageBase, TResponseBase> Case<TMessage, TResponse>(AsyncFunc<TMessage, TResponse> action) 
            where TMessage : TMessageBase, IResponsiveMessage<TMessage, TResponse>
            where TResponse : TResponseBase
        {
            return new TypedAsyncFunc<TMessageBase, TResponseBase>(typeof(TMessage), async (arg, ct) => {
                var result = await action.Invoke((TMessage)arg, ct);
                return result; // Converts TResponse => TResponseBase where TResponse : TResponseBase
            });
        }
        public static AsyncFunc<TMessageBase, TResponseBase> Switch(params TypedAsyncFunc<TMessageBase, TResponseBase>[] funcs)
        {
            // ToDictionary throws if two cases register the same message type.
            var dic = funcs.ToDictionary(x => x.Type, x => x.Func);
            return new AsyncFunc<TMessageBase, TResponseBase>(async (message, ct) => {
                // The lookup uses the exact runtime type, so subtypes of a registered type find no
                // handler, and a null message throws here.
                var type = message.GetType();
                if (dic.TryGetValue(type, out var handler))
                {
                    return await handler(message, ct);
                }
                // Messages with no registered type produce the default response, which is null for
                // reference types.
                return default(TResponseBase);
            });
        }
    }
    public interface IDistributiveMessage
    {
        int Address { get; }
    }
}
