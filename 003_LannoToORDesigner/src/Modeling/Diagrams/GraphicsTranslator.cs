/*
 * Shifts a Graphics origin for the lifetime of a using scope. The constructor saves the graphics
 * state and translates by the given offsets, and Dispose restores that state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LannoTo.ORDesigner.Modeling.Diagrams
{
    class GraphicsTranslator : IDisposable
    {
        #region fields
        private bool disposed;
        private Graphics graphics;
        private GraphicsState graphicsState;
        #endregion

        #region constructors
        internal GraphicsTranslator( Graphics g, double horizontalComponent, double verticalComponent )
        {
            if( g == null ) throw new ArgumentNullException( "g" );

            // With both offsets zero nothing is saved or translated, and Dispose has nothing to
            // restore.
            if( horizontalComponent != 0 || verticalComponent != 0 )
            {
                this.graphics = g;
                this.graphicsState = g.Save();

                g.TranslateTransform( (float)horizontalComponent, (float)verticalComponent );
            }
        }
        #endregion


        #region internal methods
        public void Dispose()
        {
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( bool disposing )
        {
            if( !this.disposed )
            {

                if( this.graphics != null && this.graphicsState != null )
                {
                    this.graphics.Restore( this.graphicsState );
                }
                this.graphics = null;
                this.graphicsState = null;
            }

            // Once set, a second Dispose call or the finalizer skips the restore, so the saved
            // state is restored at most once.
            this.disposed = true;
        }

        ~GraphicsTranslator()
        {
            this.Dispose( false );
        }
        #endregion
    }
}
