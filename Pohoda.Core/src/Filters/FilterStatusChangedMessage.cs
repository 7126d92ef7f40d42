/*
 * Messenger message that carries a filter status and the agenda model type it concerns, both set
 * once in the constructor with the sender.
 */
using System;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Filters
{
    public class FilterStatusChangedMessage : MvxMessage
    {
        public AgendaFilterStatusEnum AgendaFilterStatus { get; }
        public Type AgendaModelType { get; }

        public FilterStatusChangedMessage(object sender, AgendaFilterStatusEnum agendaFilterStatus, Type agendaModelType) : base(sender)
        {
            AgendaFilterStatus = agendaFilterStatus;
            AgendaModelType = agendaModelType;
        }
    }
}
