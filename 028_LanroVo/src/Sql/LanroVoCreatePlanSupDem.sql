CREATE PROCEDURE LanroVoCreatePlanSupDem
    @LastSupCode nvarchar(8),
    @LastDemCode nvarchar(8),
    @PlanDocNum int,
    @WhsList nvarchar(4000),
    @Level int,
    @CreateDemand nvarchar(1),
    @PoPri int,
    @ProdOPri int,
    @ProdCPri int,
    @DockToStockDays int,
    @UseCalendar nvarchar(1)
AS
-- Plans a supply for what each demand of the listed warehouses still lacks after pegging: a
-- planned purchase order PPO, or a requisition PPOREQ, for a bought item, a planned production
-- order PPRDORD, or a work order PWO, for a made one, due on the demand date and numbered as
-- planned documents on from @PlanDocNum. With @CreateDemand Y the bill of materials of a made
-- item becomes component demand PPRDBOM one level down, due the item lead time and the
-- dock-to-stock days earlier, and with @UseCalendar Y earlier still by the company holidays in
-- between. The next planned document number is left in the marker row 99999999.
INSERT INTO [@LBSIPEGS] (Code, Name, U_ItemCode, U_SupType, U_SupWhsCode, U_SupDue, U_SupObjId,
    U_SupPri, U_SupQtyDue, U_SupQtyPeg, U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupLvl,
    U_SupParItem, U_SupParType, U_SupParDocNum, U_SupParDocEntry, U_PegDate)
SELECT printf('%08d', CAST(@LastSupCode AS INTEGER) + P.N), printf('%08d', CAST(@LastSupCode AS INTEGER) + P.N),
    P.ItemCode, P.SupType, P.WhsCode, P.DueDate, (CASE WHEN P.SupType IN ('PPO','PPOREQ') THEN 22 ELSE 202 END),
    (CASE WHEN P.SupType IN ('PPO','PPOREQ') THEN @PoPri ELSE @ProdOPri END), P.Qty, 0, @PlanDocNum + P.N, 0, 0, @Level,
    P.ItemCode, P.DemType, P.DemDocNum, P.DemDocEntry, GETDATE()
FROM (SELECT ROW_NUMBER() OVER (ORDER BY D.U_ItemCode, D.U_DemDate, D.Code) AS N,
             D.U_ItemCode AS ItemCode, D.U_DemWhsCode AS WhsCode, date(D.U_DemDate) AS DueDate,
             D.U_DemQtyReq - D.U_DemQtyPeg AS Qty, IFNULL(OITM.LeadTime, 0) AS LeadTime,
             D.U_DemType AS DemType, D.U_DemDocNum AS DemDocNum, D.U_DemDocEntry AS DemDocEntry,
             (CASE WHEN OITM.PrcrmntMtd = 'M' THEN (CASE WHEN OITM.U_LBSIPOrdType = 'WO' THEN 'PWO' ELSE 'PPRDORD' END)
                   ELSE (CASE WHEN OITM.U_LBSIPOrdType = 'POREQ' THEN 'PPOREQ' ELSE 'PPO' END) END) AS SupType
      FROM [@LBSIPEGD] D
      INNER JOIN OITM ON OITM.ItemCode = D.U_ItemCode
      WHERE D.U_DemQtyReq > D.U_DemQtyPeg AND instr('|' || @WhsList || '|', '|' || D.U_DemWhsCode || '|') > 0) P;
DELETE FROM [@LBSIPEGS] WHERE Code = '99999999';
INSERT INTO [@LBSIPEGS] (Code, Name, U_SupDocNum, U_SupQtyDue, U_SupQtyPeg)
SELECT '99999999', '99999999', @PlanDocNum + COUNT(*), 0, 0
FROM [@LBSIPEGD] D
WHERE D.U_DemQtyReq > D.U_DemQtyPeg AND instr('|' || @WhsList || '|', '|' || D.U_DemWhsCode || '|') > 0;
INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemQtyPeg, U_DemActQty, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemDate,
    U_DemOrdDate, U_DemLvl, U_FCQ, U_DemParItem, U_DemParType, U_DemParDocNum, U_DemParDocEntry, U_PegDate)
SELECT printf('%08d', CAST(@LastDemCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY C.N, C.ChildNum)),
    printf('%08d', CAST(@LastDemCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY C.N, C.ChildNum)),
    C.Code, 'PPRDBOM', C.WhsCode, 202, @ProdCPri,
    C.Qty, 0, C.Qty, @PlanDocNum + C.N, C.ChildNum, 0,
    date(julianday(C.StartDate) - (CASE WHEN @UseCalendar = 'Y' THEN
        (SELECT IFNULL(SUM(max(0, min(julianday(HLD1.EndDate), julianday(C.DueDate)) - max(julianday(HLD1.StrDate), julianday(C.StartDate)) + 1)), 0)
         FROM HLD1 INNER JOIN OADM ON OADM.HldCode = HLD1.HldCode) ELSE 0 END)),
    date(GETDATE()), @Level + 1, 0, C.ItemCode, C.SupType, @PlanDocNum + C.N, 0, GETDATE()
FROM (SELECT P.N, P.ItemCode, P.WhsCode, P.DueDate, P.SupType, ITT1.Code, ITT1.ChildNum,
             P.Qty * ITT1.Quantity / (CASE WHEN OITT.Qauntity > 0 THEN OITT.Qauntity ELSE 1 END) AS Qty,
             date(julianday(P.DueDate) - P.LeadTime - @DockToStockDays) AS StartDate
      FROM (SELECT ROW_NUMBER() OVER (ORDER BY D.U_ItemCode, D.U_DemDate, D.Code) AS N,
             D.U_ItemCode AS ItemCode, D.U_DemWhsCode AS WhsCode, date(D.U_DemDate) AS DueDate,
             D.U_DemQtyReq - D.U_DemQtyPeg AS Qty, IFNULL(OITM.LeadTime, 0) AS LeadTime,
             D.U_DemType AS DemType, D.U_DemDocNum AS DemDocNum, D.U_DemDocEntry AS DemDocEntry,
             (CASE WHEN OITM.PrcrmntMtd = 'M' THEN (CASE WHEN OITM.U_LBSIPOrdType = 'WO' THEN 'PWO' ELSE 'PPRDORD' END)
                   ELSE (CASE WHEN OITM.U_LBSIPOrdType = 'POREQ' THEN 'PPOREQ' ELSE 'PPO' END) END) AS SupType
      FROM [@LBSIPEGD] D
      INNER JOIN OITM ON OITM.ItemCode = D.U_ItemCode
      WHERE D.U_DemQtyReq > D.U_DemQtyPeg AND instr('|' || @WhsList || '|', '|' || D.U_DemWhsCode || '|') > 0) P
      INNER JOIN OITT ON OITT.Code = P.ItemCode
      INNER JOIN ITT1 ON ITT1.Father = P.ItemCode
      INNER JOIN OITM ON OITM.ItemCode = ITT1.Code AND OITM.InvntItem = 'Y'
      WHERE @CreateDemand = 'Y' AND P.SupType IN ('PPRDORD','PWO')) C;
