/*
 * Defines routed-event arguments that carry an Exception, plus a holder for the request, streams
 * and buffer of one web read.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace ActKey
{
    /// <summary>
    /// RoutedEventArgs object with an Exception member.
    /// </summary>
    public class ImageAnimExceptionRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// A public field left null by the constructor, so it is set after construction if at all.
        /// </summary>
        public Exception ErrorException;
        public ImageAnimExceptionRoutedEventArgs(RoutedEvent routedEvent, object obj) : base(routedEvent, obj) { }
    }
    internal class WebReadState
    {
        public WebRequest webRequest;
        public MemoryStream memoryStream;
        public Stream readStream;
        public byte[] buffer;
    }
}
