using System;

using System.Runtime.InteropServices;

using Extensibility;
using Microsoft.Office.Core;

using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Runtime.InteropServices.ComTypes;

using System.Windows.Forms;

namespace PowerPointer
{
   /// <summary>
   ///   The object for implementing an Add-in.
   /// </summary>
   /// 
   [GuidAttribute("EE32EFA2-BC8F-433F-AAE8-1316C2D66E01"), ProgId("PowerPointer.Connect")]
   public class Connect : Object, Extensibility.IDTExtensibility2
   {
      private object applicationObject;
      private object addInInstance;

      IConnectionPoint m_oConnectionPoint = null;
      int m_Cookie;

      private MainForm powerPointerForm; 
     
      /// <summary>
      ///		Implements the constructor for the Add-in object.
      /// </summary>
      public Connect()
      {
      }

      /// <summary>
      ///      Implements the OnConnection method of the IDTExtensibility2 interface.
      ///      Receives notification that the Add-in is being loaded.
      /// </summary>
      /// <param name='application'>
      ///      Root object of the host application.
      /// </param>
      /// <param name='connectMode'>
      ///      Describes how the Add-in is being loaded.
      /// </param>
      /// <param name='addInInst'>
      ///      Object representing this Add-in.
      /// </param>
      /// <seealso class='IDTExtensibility2' />
      public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
      {

         applicationObject = application;
         addInInstance = addInInst;

         // Only a startup load is followed by the host's own OnStartupComplete call. When the
         // add-in is loaded later, the event hookup and form creation must run from here.
         if (connectMode != ext_ConnectMode.ext_cm_Startup)
         {
            OnStartupComplete(ref custom);
         }

      }

      /// <summary>
      ///     Implements the OnDisconnection method of the IDTExtensibility2 interface.
      ///     Receives notification that the Add-in is being unloaded.
      /// </summary>
      /// <param name='disconnectMode'>
      ///      Describes how the Add-in is being unloaded.
      /// </param>
      /// <param name='custom'>
      ///		Array of parameters that are host application specific.
      /// </param>
      /// <seealso class='IDTExtensibility2' />
      public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
      {

         // On host shutdown the host calls OnBeginShutdown itself, so only other unloads invoke it
         // here.
         if (disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
         {
            OnBeginShutdown(ref custom);
         }
         applicationObject = null;   


      }

      /// <summary>
      ///      Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
      ///      Receives notification that the collection of Add-ins has changed.
      /// </summary>
      /// <param name='custom'>
      ///		Array of parameters that are host application specific.
      /// </param>
      /// <seealso class='IDTExtensibility2' />		
      public void OnAddInsUpdate(ref System.Array custom)
      {
      }

      /// <summary>
      ///      Implements the OnStartupComplete method of the IDTExtensibility2 interface.
      ///      Receives notification that the host application has completed loading.
      /// </summary>
      /// <param name='custom'>
      ///		Array of parameters that are host application specific.
      /// </param>
      /// <seealso class='IDTExtensibility2' />		
      public void OnStartupComplete(ref System.Array custom)
      {
         try
         {
            // The host raises application events through this connection point. Advise registers
            // this object as the sink, and m_Cookie identifies that subscription. If this fails,
            // the slide show methods below are never called.
            IConnectionPointContainer oContainer = (IConnectionPointContainer) applicationObject;
            Guid oGuid = typeof(PowerPoint.EApplication).GUID;
            oContainer.FindConnectionPoint( ref oGuid, out m_oConnectionPoint);
            m_oConnectionPoint.Advise(this, out m_Cookie);

         }
         catch(System.Exception exception)
         {
            MessageBox.Show(exception.Message);
         }

         try
         {
            // One form is created here and reused for every slide show.
            powerPointerForm = new MainForm();
            powerPointerForm.Top = 0;
            powerPointerForm.Left = 1;
            
         }
         catch (System.Exception exception)
         {
            MessageBox.Show(exception.Message);
         }
      }
      /// <summary>
      ///     Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
      ///     Receives notification that the host application is being unloaded.
      /// </summary>
      /// <param name='custom'>
      ///		Array of parameters that are host application specific.
      /// </param>
      /// <seealso class='IDTExtensibility2' />
      public void OnBeginShutdown(ref System.Array custom)
      {
         // The sink is taken off the connection point and the form released, so a later load
         // starts with a subscription and a form of its own.
         if (m_oConnectionPoint != null)
         {
            m_oConnectionPoint.Unadvise(m_Cookie);
            m_oConnectionPoint = null;
         }
         if (powerPointerForm != null)
         {
            powerPointerForm.Dispose();
            powerPointerForm = null;
         }
      }

      /// <summary>
      /// The host calls sink methods by dispatch id, not by name, so these ids must match the
      /// corresponding EApplication events.
      /// </summary>
      [DispId(2011)]
      public void SlideShowBegin(PowerPoint.SlideShowWindow Wn)
      {
         powerPointerForm.SetPowerPointWindow(ref Wn);
         powerPointerForm.Location = new System.Drawing.Point(0,0);
         powerPointerForm.HostAppVersion = Wn.Application.Version;
         powerPointerForm.Show();
         // A hidden window loses its always-on-top state under a window manager, and it is sent
         // again only when TopMost changes, so it is set anew for every show after the first.
         powerPointerForm.TopMost = false;
         powerPointerForm.TopMost = true;
         // Show activates the form, so focus goes back to the slide show window to keep keyboard
         // input on the show.
         Wn.Activate();
      }

      [DispId(2014)]
      public void SlideShowEnd(PowerPoint.Presentation Pres)
      {
         // Hidden rather than closed so the next SlideShowBegin can show the same instance.
         powerPointerForm.Hide();
      }
   }
}
