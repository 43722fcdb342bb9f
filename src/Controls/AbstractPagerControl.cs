using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardToolbox;
using BoardUtilities;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardBaseClasses;
using BoardWindows;
using BoardSelectionConfigurator;
using System.Collections;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Procedures;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Base pager: cyclic navigation through an entity's elements, plus the trigger procedure kept
    /// in configuration properties.
    /// </summary>
    public class AbstractPagerControl : BoardToolboxControl, INotMaximizable, Procedures.IPagerWithTrigger
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AbstractPagerControlConfigurationProperties AbstractConfigurationProperties
        {
            get
            {
                return (AbstractPagerControlConfigurationProperties)ConfigurationProperties;
            }
        }
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        protected void ButtonPrev_Click(object sender, ExecuteRoutedEventArgs e)
        {
            MoveToPreviousElement();
        }

        protected void ButtonNext_Click(object sender, ExecuteRoutedEventArgs e)
        {
            MoveToNextElement();
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool NoAll
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// comprueba antes de ejecutar la función del trigger si el control lo necesita y hay
        ///  una tecla de control pulsada. Se comprueba encima que se está en modo diseño para 
        ///  evitar cualquier problema
        /// </summary>
        protected bool CanRunTrigger()
        {
            if (BoardContext.Current.IsDesignMode && (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                return false;
            return true;
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool MultiElement
        {
            get
            {
                return false;
            }
        }
        protected virtual void OpenElementsWindowDelegate(SelectMembersWindow ocw)
        {
        }

        /// <summary>
        /// The selection changes first, then SelectedItemChanged is raised with the trigger check
        /// enabled. Subclasses react to it; the base implementation does nothing.
        /// </summary>
        public void MoveToNextElement()
        {
            MoveToElement(true);
            SelectedItemChanged(PagerActionEnum.NavigateNext, true);
        }

        public void MoveToPreviousElement()
        {
            MoveToElement(false);
            SelectedItemChanged(PagerActionEnum.NavigatePrevious, true);
        }

        protected virtual void SelectedItemChanged(PagerActionEnum pagerActionEnum)
        {
        }

        protected virtual void SelectedItemChanged(PagerActionEnum action, bool checkForTrigger)
        {
        }

        /// <summary>
        ///Navega por los elementos según si es controles activos o no. 
        ///Cuando llega al final, le asigna la posición 0 (para pasarse al principio)
        /// O la posición de antes de llegar a principio si ha estado navegando hacia atrás
        /// </summary>
        protected void MoveToElement(bool moveNext)
        {
            // Navigation requires a selected entity with Caching on. Without one, or when there
            // are no elements, nothing changes.
            AbstractPagerControlConfigurationProperties pagerConfigurationProperties = (AbstractPagerControlConfigurationProperties)ConfigurationProperties;
            if (pagerConfigurationProperties.SelectedEntity == null || !pagerConfigurationProperties.SelectedEntity.Caching)
                return;
            List<Element> elements = new List<Element>(pagerConfigurationProperties.GetElementsList().OfType<Element>());
            if (elements.Count == 0) return;
            int selElemPos = -1;
            // A tuned element (Idx > 0) takes precedence over the first selected element as the
            // starting point. If neither is found, the position is -1, so moving next lands on
            // element 0.
            if (pagerConfigurationProperties.TunedElementIdx > 0)
                selElemPos = FindElementPosition(elements, pagerConfigurationProperties.TunedElementIdx);
            else if (pagerConfigurationProperties.SelectedElementsIdx.Count > 0)
                selElemPos = FindElementPosition(elements, pagerConfigurationProperties.SelectedElementsIdx[0]);
            int nextOrPrev;
            // Plain navigation applies when no filters exist or the active count for this database
            // and entity is not positive. It wraps at both ends: with 5 elements, next from 4
            // gives 0 and previous from 0 gives 4.
            if (pagerConfigurationProperties.ClientFilters == null 
                || !pagerConfigurationProperties.ClientFilters.ActiveCountPages.ContainsKey(pagerConfigurationProperties.SelectedDatabase) 
                || !pagerConfigurationProperties.ClientFilters.ActiveCountPages[pagerConfigurationProperties.SelectedDatabase].ContainsKey(pagerConfigurationProperties.SelectedEntityIdx)
                || pagerConfigurationProperties.ClientFilters.ActiveCountPages[pagerConfigurationProperties.SelectedDatabase][pagerConfigurationProperties.SelectedEntityIdx] <= 0)
            {
                //Aquí los filtros están desactivados o no tiene apiladores activos
                nextOrPrev = moveNext ? selElemPos + 1 : selElemPos - 1;
                if (moveNext && nextOrPrev >= elements.Count)
                    nextOrPrev = 0;
                if (!moveNext && nextOrPrev < 0)
                    nextOrPrev = elements.Count - 1;
            }
            else
            {
                //Está habilitado el filtrado en los define consult, entonces navegamos por elementos activos.
                //Deberíamos ser capaces de pasar por todos los controles no activos hasta llegar
                //a algún elemento activo o hasta que no quede ninguno no activo para navegar, en
                //cuyo caso se quedaría en el mismo.
                int i = selElemPos;
                int steps = 0;
                // Steps cyclically until an active ElementToDisplay is found, or stops at the
                // first step when this is the most aggregate pager. After a full cycle with no
                // active element, the selection stays as it is.
                do
                {
                    if (moveNext)
                    {
                        if (i < elements.Count - 1)
                            i++;
                        else
                            i = 0;
                    }
                    else
                    {
                        if (i > 0)
                            i--;
                        else
                            i = elements.Count - 1;
                    }
                    if ((elements[i] is ElementToDisplay) && ((ElementToDisplay)(elements[i])).IsActive)
                        break;
                    else if (IsMostAggregatePager())
                        break;
                    else if (++steps >= elements.Count)
                        return;
                } while (true);
                nextOrPrev = i;
            }
            // The result is always a single selection. The tuned index is reset to -1 so the next
            // move starts from this selection.
            pagerConfigurationProperties.SelectedElementsIdx.Clear();
            pagerConfigurationProperties.SelectedElementsIdx.Add(elements[nextOrPrev].Idx);
            pagerConfigurationProperties.TunedElementIdx = -1;
            pagerConfigurationProperties.NotifySelectedElementsChanged();
        }
        /// <summary>
        ///Retorna true si es el apilador con mayor agregación de su jerarquía (árbol de entidades)
        ///que está activo en esta página
        /// </summary>
        private bool IsMostAggregatePager()
        {
            AbstractPagerControlConfigurationProperties pagerConfigurationProperties = (AbstractPagerControlConfigurationProperties)ConfigurationProperties;
            if (BoardContext.Current.CurrentCapsule == null || !BoardContext.Current.DoesTheScreenExist(this.OwnerScreen))
                return false;
            Screen screen = this.OwnerScreenObj;
            if (pagerConfigurationProperties.SelectedEntity == null)
                return false;
            Entity eAct = pagerConfigurationProperties.SelectedEntity;
            int idTree = eAct.Tree;
            foreach (PagerControl pagerControl in screen.ScreenObjects.OfType<PagerControl>())
            {
                Entity eToCompare = pagerControl.PagerConfigurationProperties.SelectedEntity;
                if (eToCompare != null && ! object.ReferenceEquals(eToCompare, eAct) && eToCompare.Tree == idTree)
                {
                    if (eToCompare.LessAggregate.Contains(eAct))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the position of the first element with the given Idx, or -1 when none matches.
        /// </summary>
        protected int FindElementPosition(IList elements, int elementIdx)
        {
            int i = 0;
            foreach (Element e in elements)
            {
                if (e.Idx == elementIdx)
                    return i;
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Reads and writes the procedure in the configuration properties, so it persists with the
        /// rest of the settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Procedures.PagerTriggerCoreProcedure OnSelectCoreProcedure
        {
            get
            {
                return AbstractConfigurationProperties.OnSelectCoreProcedure;
            }
            set
            {
                AbstractConfigurationProperties.OnSelectCoreProcedure = value;
                NotifyPropertyChanged("OnSelectCoreProcedure");
            }
        }
    }
}
